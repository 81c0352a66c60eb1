/*
 * Updates a language level. An empty Id is rejected, the stored row is found through a
 * specification, and its Name and IsActive are overwritten. The change is then saved and the
 * "LanguageLevel" cache entry is evicted.
 */
using IAM.Application.Commands.LanguageLevels.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.LanguageLevels.CommandHandlers;

public class UpdateLanguageLevelCommandHandler : ICommandHandler<UpdateLanguageLevelCommand, LanguageLevelId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateLanguageLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<LanguageLevelId>> Handle(UpdateLanguageLevelCommand request,
        CancellationToken cancellationToken)
    {
        // An empty Id returns Invalid before the store is queried.
        if (request.Id == LanguageLevelId.Empty)
        {
            return Result.Fail<LanguageLevelId>(Error.Invalid(request.Id.ToString()));
        }

        // FirstOrDefault gives null when no row matches the Id, and that case is returned as
        // NotFound instead of throwing.
        var entity = _unitOfWork.LanguageLevels.FindWithSpecificationPattern(
                new GetLanguageLevelsSpecification(request.Id))
            .FirstOrDefault();
        if (entity is null)
        {
            return Result.Fail<LanguageLevelId>(Error.NotFound(request.Id.ToString()));
        }
        // Only Name and IsActive are copied from the request; other fields on the loaded entity
        // stay as stored.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;
        _unitOfWork.LanguageLevels.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        // Evicted only once the save has completed, so a failed save keeps the cached entry.
        _cache.Remove("LanguageLevel");

        return Result.Ok(entity.Id);
    }
}
