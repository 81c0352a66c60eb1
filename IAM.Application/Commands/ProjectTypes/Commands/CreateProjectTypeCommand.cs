/*
 * Carries the name and active flag for a new project type. The constructor leaves Id at its
 * default, and the create handler returns the built entity's Id instead.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.ProjectTypes.Commands;

public class CreateProjectTypeCommand : ICommand<ProjectTypeId>
{
    public CreateProjectTypeCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }

    public ProjectTypeId Id { get; set; }
    public string? Name { get; set; }
    public bool IsActive { get; set; }
}
