/*
 * Updates an existing city's name, alternate name, active flag and region. Empty ids are rejected
 * and unknown ids fail with NotFound. On success it saves, evicts the "City" cache entry and
 * returns the id.
 */
using IAM.Application.Commands.Cities.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Cities.CommandHandlers
{
    public class UpdateCityCommandHandler : ICommandHandler<UpdateCityCommand, CityId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        public UpdateCityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sharedLocalizer = sharedLocalizer;
        }

        public async Task<Result<CityId>> Handle(UpdateCityCommand request, CancellationToken cancellationToken)
        {
            // UpdateCityCommandValidator also rejects CityId.Empty. This check keeps the handler
            // from querying with an empty id if it is reached anyway.
            if (request.Id == CityId.Empty)
            {
                return Result.Fail<CityId>(Error.Invalid(request.Id.ToString()));
            }
            var specification = new GetCitiesSpecification(request.Id);
            // FirstOrDefault runs the specification query and takes the first match, or null when
            // no city has this id.
            var query = _unitOfWork.Cities.FindWithSpecificationPattern(specification);
            var entity = query.FirstOrDefault();

            if (entity is null)
            {
                // The NotFound error text comes from the shared localizer key "Certificate".
                return Result.Fail<CityId>(Error.NotFound(_sharedLocalizer["Certificate"]));
            }
            // Only these four fields are copied from the request; the entity's Id and any other
            // fields keep their stored values.
            entity.Name = request.Name;
            entity.NameAlt = request.NameAlt;
            entity.IsActive = request.IsActive;
            entity.RegionId = request.RegionId;
            _unitOfWork.Cities.Update(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            // The cache is evicted after a successful save so the next read of "City" misses the
            // cache.
            _cache.Remove("City");
            return Result.Ok(entity.Id);
        }
    }
}
