/*
 * Carries only the Id of the project type to delete; its validator rejects ProjectTypeId.Empty.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.ProjectTypes.Commands;

public class DeleteProjectTypeCommand : ICommand
{
    public DeleteProjectTypeCommand(ProjectTypeId id)
    {
        Id = id;
    }

    public ProjectTypeId Id { get; set; }
}
