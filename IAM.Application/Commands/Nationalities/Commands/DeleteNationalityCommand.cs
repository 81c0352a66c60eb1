/*
 * Names the nationality to delete by its NationalityId; its handler answers with a plain Result.
 */
using IAM.Shared;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Nationalities.Commands
{
    public class DeleteNationalityCommand: ICommand
    {
        public DeleteNationalityCommand(NationalityId id)
        {
            Id = id;
        }
        public NationalityId Id { get; set; } = default!;
    }
}
