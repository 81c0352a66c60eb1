/*
 * Creates a region. The command is mapped with Mapster to a RegionDto and turned into an entity,
 * which is added through the unit of work and saved. The "Region" cache entry is then evicted so
 * later reads reload it, and the new entity's Id is returned.
 */
using IAM.Application.Commands.Regions.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.Regions.CommandHandlers;

public class CreateRegionCommandHandler : ICommandHandler<CreateRegionCommand, RegionId>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public CreateRegionCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<RegionId>> Handle(CreateRegionCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<RegionDto>().ToEntity();
        await _unitOfWork.Regions?.CreateAsync(entity, cancellationToken);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        // Eviction follows SaveChangesAsync, so a save that throws leaves the cached "Region"
        // entry untouched.
        _cache.Remove("Region");
        return Result.Ok(entity.Id);
    }
}
