/*
 * Handles the delete command for an education level without reading it first. The Id-only command
 * is mapped through EducationLevelDto into an entity instance. That instance is passed to the
 * repository's Delete and committed with SaveChangesAsync. After the commit, the cache entry named
 * after the entity type is removed, and Result.Ok is returned with the request's Id.
 */
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.EducationLevels.CommandHandlers;

/// <summary>
/// DeleteEducationLevelCommandHandler.
/// </summary>
public class DeleteEducationLevelCommandHandler : ICommandHandler<DeleteEducationLevelCommand>
{
    #region Fields
    
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    #endregion

    public DeleteEducationLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteEducationLevelCommand request, CancellationToken cancellationToken)
    {
        var item = request.Adapt<EducationLevelDto>().ToEntity();
        _unitOfWork.EducationLevels.Delete(item);
        await _unitOfWork.SaveChangesAsync(cancellationToken);

        _cache.Remove(nameof(EducationLevel));
        return Result.Ok(request.Id);
    }
}
