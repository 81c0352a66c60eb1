/*
 * Carries only the Id of the language level to delete; the handler builds the entity from it.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.LanguageLevels.Commands;

public class DeleteLanguageLevelCommand : ICommand
{
    public DeleteLanguageLevelCommand(LanguageLevelId id)
    {
        Id = id;
    }

    public LanguageLevelId Id { get; set; }
}
