/*
 * Handles the delete command for an educational entity without loading it first. The command,
 * which carries only the Id, is mapped through the DTO into an entity instance. That instance goes
 * to the repository's Delete and is committed with SaveChangesAsync. The cache entry named after
 * the entity type is then removed. Result.Ok is returned with the request's Id.
 */
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.EducationEntities.CommandHandlers;

/// <summary>
/// DeleteEducationalEntityCommandHandler.
/// </summary>
public class DeleteEducationalEntityCommandHandler : ICommandHandler<DeleteEducationalEntityCommand>
{
    #region Fields
    
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    #endregion

    public DeleteEducationalEntityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteEducationalEntityCommand request, CancellationToken cancellationToken)
    {
        var item = request.Adapt<EducationalEntityDto>().ToEntity();
        _unitOfWork.EducationalEntities.Delete(item);
        await _unitOfWork.SaveChangesAsync(cancellationToken);

        _cache.Remove(nameof(EducationalEntity));
        return Result.Ok(request.Id);
    }
}
