/*
 * Carries only the Id of the job location to delete; the handler builds the entity from it.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.JobLocations.Commands;

public class DeleteJobLocationCommand : ICommand
{
    public DeleteJobLocationCommand(JobLocationId id)
    {
        Id = id;
    }

    public JobLocationId Id { get; set; }
}
