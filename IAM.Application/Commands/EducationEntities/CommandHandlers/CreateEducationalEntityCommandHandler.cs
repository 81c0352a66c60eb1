/*
 * Handles the create command for an educational entity. Mapster maps the command into an
 * EducationalEntityDto, and ToEntity turns that into a domain entity. The entity is then added
 * through the unit of work's repository and committed. Next, the cache entry keyed by the entity
 * type's name is removed. Finally, the entity's Id is returned in a successful Result.
 */
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.EducationEntities.CommandHandlers;

/// <summary>
/// CreateEducationalEntityCommandHandler.
/// </summary>
public class CreateEducationalEntityCommandHandler : ICommandHandler<CreateEducationalEntityCommand, EducationalEntityId>
{
    #region Fields
    
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    
    #endregion
    
    public CreateEducationalEntityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<EducationalEntityId>> Handle(CreateEducationalEntityCommand request, CancellationToken cancellationToken)
    {
        var item = request.Adapt<EducationalEntityDto>().ToEntity();
        
        await _unitOfWork.EducationalEntities.CreateAsync(item, cancellationToken);
        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // Eviction runs only after SaveChangesAsync completes, so a save that throws leaves the
        // cached entry untouched.
        _cache.Remove(nameof(EducationalEntity));
        return Result.Ok(item.Id);
    }
}
