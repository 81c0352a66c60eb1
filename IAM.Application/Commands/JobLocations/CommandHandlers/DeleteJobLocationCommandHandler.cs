/*
 * Deletes a job location without loading it first. An entity is built from the command's Id
 * through a JobLocationDto, marked deleted in the unit of work and committed, and then the
 * "JobLocation" cache entry is evicted.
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

public class DeleteJobLocationCommandHandler : ICommandHandler<DeleteJobLocationCommand>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteJobLocationCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }
    public async Task<Result> Handle(DeleteJobLocationCommand request, CancellationToken cancellationToken)
    {
        // The command carries only an Id, so the built entity has just that value set from the
        // request.
        var entity = request.Adapt<JobLocationDto>().ToEntity();
        _unitOfWork.JobLocations?.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("JobLocation");
        
        return Result.Ok(request.Id);
    }

   
}
