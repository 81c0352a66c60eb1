/*
 * Deletes a project type without loading it first. The command is mapped through ProjectTypeDto to
 * an entity, which is passed to the repository's Delete. The handler then saves and evicts the
 * "ProjectType" cache entry.
 */
using IAM.Application.Commands.ProjectTypes.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.ProjectTypes.CommandHandlers;

public class DeleteProjectTypeCommandHandler : ICommandHandler<DeleteProjectTypeCommand>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteProjectTypeCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteProjectTypeCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<ProjectTypeDto>().ToEntity();
        _unitOfWork.ProjectTypes?.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("ProjectType");
        // Success is reported whenever SaveChangesAsync completes without throwing.
        return Result.Ok(request.Id);
    }
}
