/*
 * Names the language to delete by its LanguageId; the handler returns a plain Result with no
 * value.
 */
using IAM.Shared;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Languages.Commands
{
    public class DeleteLanguageCommand : ICommand
    {
        public DeleteLanguageCommand(LanguageId id)
        {
            Id = id;
        }

        public LanguageId Id { get; set; } = default!;
    }
}
