/*
 * Creates a job location: the command is mapped through a JobLocationDto into a domain entity,
 * added through the unit of work's JobLocations store and committed. The "JobLocation" cache entry
 * is then evicted, and the Id of the added entity is returned.
 */
using IAM.Application.Commands.JobLocations.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.JobLocations.CommandHandlers;

public class CreateJobLocationCommandHandler : ICommandHandler<CreateJobLocationCommand, JobLocationId>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public CreateJobLocationCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }
    public async Task<Result<JobLocationId>> Handle(CreateJobLocationCommand request, CancellationToken cancellationToken)
    {
        // Mapster copies same-named properties, so Name, IsActive and the command's Id reach the
        // DTO before ToEntity builds the entity.
        var item = request.Adapt<JobLocationDto>().ToEntity();
        await _unitOfWork.JobLocations?.CreateAsync(item, cancellationToken)!;
        await _unitOfWork.SaveChangesAsync(cancellationToken);
		// Runs only after the save returns, so a failed save leaves the cache as it was.
		_cache.Remove("JobLocation");
		
		return Result.Ok(item.Id);
    }

   
}
