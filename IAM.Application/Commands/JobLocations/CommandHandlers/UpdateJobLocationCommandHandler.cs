/*
 * Updates a job location. An empty Id is rejected, the existing row is loaded through a
 * specification, and its Name and IsActive are overwritten. The change is then saved and the
 * "JobLocation" cache entry is evicted.
 */
using IAM.Application.Commands.JobLocations.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.JobLocations.CommandHandlers;

public class UpdateJobLocationCommandHandler : ICommandHandler<UpdateJobLocationCommand, JobLocationId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateJobLocationCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<JobLocationId>> Handle(UpdateJobLocationCommand request,
        CancellationToken cancellationToken)
    {
        // An empty Id fails as Invalid before any query runs.
        if (request.Id == JobLocationId.Empty)
        {
            return Result.Fail<JobLocationId>(Error.Invalid(request.Id.ToString()));
        }

        // FirstOrDefault yields null when the specification matches nothing, and that case is
        // returned as NotFound rather than thrown.
        var entity = _unitOfWork.JobLocations.FindWithSpecificationPattern(
                new GetJobLocationsSpecification(request.Id))
            .FirstOrDefault();
        if (entity is null)
        {
            return Result.Fail<JobLocationId>(Error.NotFound(request.Id.ToString()));
        }
        // Only these two fields change; anything else on the loaded entity keeps its stored value.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;
        _unitOfWork.JobLocations.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        // Evicted only after the save completes, so a failing save leaves the cache untouched.
        _cache.Remove("JobLocation");

        return Result.Ok(entity.Id);
    }
}
