/*
 * Carries the Id of an existing job location and the new Name and IsActive values that the update
 * handler copies onto the loaded entity.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.JobLocations.Commands;

public class UpdateJobLocationCommand : ICommand<JobLocationId>
{
    public UpdateJobLocationCommand(JobLocationId id, string name, bool isActive)
    {
        this.Id = id;
        this.Name = name;
        this.IsActive = isActive;
    }

    public JobLocationId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
