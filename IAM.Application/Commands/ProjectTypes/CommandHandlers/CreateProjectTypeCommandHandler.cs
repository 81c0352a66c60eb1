/*
 * Creates a project type. The command is mapped with Mapster to a ProjectTypeDto and turned into
 * an entity, which is added through the unit of work and saved. The "ProjectType" cache entry is
 * then evicted so later reads reload it, and the new entity's Id is returned.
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

public class CreateProjectTypeCommandHandler : ICommandHandler<CreateProjectTypeCommand, ProjectTypeId>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public CreateProjectTypeCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<ProjectTypeId>> Handle(CreateProjectTypeCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<ProjectTypeDto>().ToEntity();
        await _unitOfWork.ProjectTypes?.CreateAsync(entity, cancellationToken);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        // Eviction comes after SaveChangesAsync, so if the save throws, this line is not reached
        // and the cached entry stays in place.
        _cache.Remove("ProjectType");
        return Result.Ok(entity.Id);
    }
}
