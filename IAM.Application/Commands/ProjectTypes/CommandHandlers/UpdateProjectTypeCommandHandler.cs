/*
 * Updates a stored project type's Name and IsActive. An empty Id is rejected, and the entity is
 * loaded through GetProjectTypesSpecification. If nothing matches, a not-found failure is
 * returned; otherwise the fields are copied, the change is saved and the "ProjectType" cache entry
 * is evicted. These failures come back as Result values, not exceptions.
 */
using Ardalis.GuardClauses;
using IAM.Application.Commands.ProjectTypes.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.ProjectTypes.CommandHandlers;

public class UpdateProjectTypeCommandHandler : ICommandHandler<UpdateProjectTypeCommand, ProjectTypeId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateProjectTypeCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<ProjectTypeId>> Handle(UpdateProjectTypeCommand request, CancellationToken cancellationToken)
    {
        // The handler refuses an empty Id on its own, without relying on the validator having run.
        if (request.Id == ProjectTypeId.Empty)
            return Result.Fail<ProjectTypeId>(Error.Invalid(request.Id.ToString()));
        // FirstOrDefault takes the first entity the specification matches, or null when none does.
        var entity =
            _unitOfWork.ProjectTypes.FindWithSpecificationPattern(new GetProjectTypesSpecification(request.Id))
                .FirstOrDefault();
        // The failure carries the Id's string form, so the caller can tell which project type was
        // missing.
        if (entity is null) return Result.Fail<ProjectTypeId>(Error.NotFound(request.Id.ToString()));
        // Only Name and IsActive are overwritten; every other field keeps its stored value.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;
        _unitOfWork.ProjectTypes.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("ProjectType");
        return Result.Ok(entity.Id);
    }
}
