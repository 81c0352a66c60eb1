/*
 * Updates the name and active flag of an existing technical. It rejects an Empty id, loads the
 * entity through GetTechnicalsSpecification, changes it, saves through the unit of work and evicts
 * the "Technical" memory-cache entry. The Empty-id and not-found cases come back as failed Result
 * values instead of exceptions.
 */
using IAM.Application.Commands.Technicals.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Technicals.CommandHandlers;

public class UpdateTechnicalCommandHandler : ICommandHandler<UpdateTechnicalCommand, TechnicalId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;


    public UpdateTechnicalCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }


    public async Task<Result<TechnicalId>> Handle(UpdateTechnicalCommand request, CancellationToken cancellationToken)
    {
        // An Empty id fails with Error.Invalid before any lookup, using the id's string form as
        // the error text.
        if (request.Id == TechnicalId.Empty)
            return Result.Fail<TechnicalId>(Error.Invalid(request.Id.ToString()));


        // FirstOrDefault takes the first match of the specification, so a missing row yields null
        // and leads to NotFound.
        var entity = _unitOfWork.Technicals.FindWithSpecificationPattern(
            new GetTechnicalsSpecification(request.Id)).FirstOrDefault();

        if (entity == null)
            return Result.Fail<TechnicalId>(Error.NotFound(request.Id.ToString()));

        // Only Name and IsActive are copied; every other field of the loaded entity stays as
        // stored.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;
        _unitOfWork.Technicals.Update(entity);

        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // Eviction follows the save, so a failed save leaves the cache entry in place.
        _cache.Remove("Technical");
        return Result.Ok(entity.Id);
    }
}
