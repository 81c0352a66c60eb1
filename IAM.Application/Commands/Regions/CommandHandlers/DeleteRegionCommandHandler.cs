/*
 * Deletes a region without loading it first. The command is mapped through RegionDto to an entity,
 * which is passed to the repository's Delete. The handler then saves and evicts the "Region" cache
 * entry.
 */
using IAM.Application.Commands.Regions.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.Regions.CommandHandlers;

public class DeleteRegionCommandHandler : ICommandHandler<DeleteRegionCommand>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteRegionCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteRegionCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<RegionDto>().ToEntity();
        // Delete receives an entity built only from the command's mapped values, not one read from
        // storage.
        _unitOfWork.Regions?.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("Region");
        return Result.Ok(request.Id);
    }
}
