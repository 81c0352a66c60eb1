/*
 * Carries the Id, new name and active flag for updating a project type. The update handler copies
 * Name and IsActive onto the stored entity found by that Id.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.ProjectTypes.Commands;

public class UpdateProjectTypeCommand : ICommand<ProjectTypeId>
{
    public UpdateProjectTypeCommand(ProjectTypeId id, string? name, bool isActive)
    {
        Id = id;
        Name = name;
        IsActive = isActive;
    }

    public ProjectTypeId Id { get; set; }
    public string? Name { get; set; }
    public bool IsActive { get; set; }
}
