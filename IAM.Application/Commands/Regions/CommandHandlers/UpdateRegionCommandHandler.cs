/*
 * Updates a stored region's Name, NameAlt, IsActive and CountryId. An empty Id is rejected, and
 * the entity is loaded through GetRegionsSpecification. If nothing matches, a not-found failure is
 * returned; otherwise the fields are copied, the change is saved and the "Region" cache entry is
 * evicted. These failures come back as Result values, not exceptions.
 */
using Ardalis.GuardClauses;
using IAM.Application.Commands.Regions.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Regions.CommandHandlers;

public class UpdateRegionCommandHandler : ICommandHandler<UpdateRegionCommand, RegionId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateRegionCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<RegionId>> Handle(UpdateRegionCommand request, CancellationToken cancellationToken)
    {
        // The handler refuses an empty Id on its own, without relying on any validator having run.
        if (request.Id == RegionId.Empty)
            return Result.Fail<RegionId>(Error.Invalid(request.Id.ToString()));
        // FirstOrDefault takes the first region the specification matches, or null when none does.
        var entity =
            _unitOfWork.Regions.FindWithSpecificationPattern(new GetRegionsSpecification(request.Id))
                .FirstOrDefault();
        if (entity is null)
            return Result.Fail<RegionId>(Error.NotFound(_sharedLocalizer["Certificate"]));
        // All four fields are overwritten with the command's values, so a null NameAlt in the
        // request clears the stored one.
        entity.Name = request.Name;
        entity.NameAlt = request.NameAlt;
        entity.IsActive = request.IsActive;
        // CountryId is copied as given; this handler does not look the country up.
        entity.CountryId = request.CountryId;
        _unitOfWork.Regions.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("Region");
        return Result.Ok(entity.Id);
    }
}
