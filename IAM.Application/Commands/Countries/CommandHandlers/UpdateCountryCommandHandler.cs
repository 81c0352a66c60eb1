/*
 * Updates the editable fields of an existing country. An empty Id fails at once as Invalid.
 * Otherwise the country is looked up through a GetCountriesSpecification, and a missing country
 * fails as NotFound. A found country has four fields overwritten from the command, then is
 * updated, saved and evicted from the cache.
 */
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Countries.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Constants;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;
using System.Linq;
using Error = IAM.Shared.Interfaces.ValidationErrors.Error;

namespace IAM.Application.Commands.Countries.CommandHandlers;

public class UpdateCountryCommandHandler : IAM.Shared.Interfaces.ICommandHandler<UpdateCountryCommand, CountryId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;


    public UpdateCountryCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<CountryId>> Handle(UpdateCountryCommand request, CancellationToken cancellationToken)
    {
        // Returning here means the lookup is never run for an empty Id, and the caller gets a
        // failed Result instead of an exception.
        if (request.Id == CountryId.Empty)
        {
            return Result.Fail<CountryId>(Error.Invalid(request.Id.ToString()));
        }

        // FirstOrDefault takes the first country matching the specification, or null when none
        // matches.
        var entity = _unitOfWork.Countries.
            FindWithSpecificationPattern(new GetCountriesSpecification(request.Id)).
            FirstOrDefault();

        if (entity is null)
        {
            // The NotFound error carries a localized message from the shared resource, not the
            // requested Id.
            return Result.Fail<CountryId>(Error.NotFound(_sharedLocalizer["Certificate"]));
        }

        // Only these four fields come from the command; all other entity fields keep the values
        // they were loaded with.
        entity.Name = request.Name;
        entity.NameAlt = request.NameAlt;
        entity.IsActive = request.IsActive;
        entity.IsNational = request.IsNational;



        _unitOfWork.Countries.Update(entity);

        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // The cache key is removed only after a successful save, so readers of the cache then see
        // the updated country.
        _cache.Remove(CacheKeysConstants.Country);

        return Result.Ok(entity.Id);

    }

}
