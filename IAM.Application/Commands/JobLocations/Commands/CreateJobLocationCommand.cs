/*
 * Carries the name and active flag for a new job location. The constructor does not set Id, so it
 * keeps its default unless assigned.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.JobLocations.Commands;

public class CreateJobLocationCommand : ICommand<JobLocationId>
{
    public CreateJobLocationCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }

    public JobLocationId Id { get; set; }

    public string Name { get; set; }
    public bool IsActive { get; set; }
}
