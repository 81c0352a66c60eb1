/*
 * Updates the name and active flag of an existing technical level. The id is checked first, then
 * the entity is loaded through a specification query, its fields are overwritten and committed,
 * and the cached technical level entry is evicted. Each expected failure returns a failed Result
 * instead of throwing.
 */
using System.Linq;
using IAM.Application.Commands.TechnicalLevels.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.TechnicalLevels.CommandHandlers
{
    public class
        UpdateTechnicalLevelCommandHandler : ICommandHandler<UpdateTechnicalLevelCommand, TechnicalLevelId>
    {
        private readonly IMemoryCache _cache;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;

        public UpdateTechnicalLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
            IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sharedLocalizer = sharedLocalizer;
        }

        public async Task<Result<TechnicalLevelId>> Handle(UpdateTechnicalLevelCommand request,
            CancellationToken cancellationToken)
        {
            // An empty id fails as Invalid before any query runs; for example, a request carrying
            // TechnicalLevelId.Empty never reaches the repository.
            if (request.Id == TechnicalLevelId.Empty)
                return Result.Fail<TechnicalLevelId>(ValidationErrors.Error.Invalid(request.Id.ToString()));

            var entity = _unitOfWork.TechnicalLevels
                .FindWithSpecificationPattern(new GetTechnicalLevelsSpecification(request.Id)).FirstOrDefault();

            if (entity is null)
                return Result.Fail<TechnicalLevelId>(ValidationErrors.Error.NotFound(request.Id.ToString()));

            // Only these two fields are copied; other entity properties keep their stored values.
            entity.Name = request.Name;
            entity.IsActive = request.IsActive;

            _unitOfWork.TechnicalLevels.Update(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);

            // Eviction follows the save, so the cache is cleared only once the change is
            // committed.
            _cache.Remove("TechnicalLevel");

            return Result.Ok(entity.Id);
        }
    }
}
