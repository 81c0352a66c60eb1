/*
 * Names the region to delete by its RegionId; the command returns no value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Regions.Commands;

public class DeleteRegionCommand : ICommand
{
	public DeleteRegionCommand(RegionId id)
	{
		Id = id;
	}

	public RegionId Id { get; set; }
}
