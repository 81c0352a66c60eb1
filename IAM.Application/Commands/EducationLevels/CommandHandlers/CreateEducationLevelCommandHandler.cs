/*
 * Handles the create command for an education level. Mapster maps the command into an
 * EducationLevelDto, and ToEntity builds the domain entity from it. The entity is added through
 * the unit of work and saved. The education-level cache entry is then evicted, and the entity's Id
 * is returned in a successful Result.
 */
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.EducationLevels.CommandHandlers;

/// <summary>
/// CreateEducationLevelCommandHandler.
/// </summary>
public class CreateEducationLevelCommandHandler : ICommandHandler<CreateEducationLevelCommand, EducationLevelId>
{
    #region Fields
    
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    
    #endregion
    
    public CreateEducationLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<EducationLevelId>> Handle(CreateEducationLevelCommand request, CancellationToken cancellationToken)
    {
        var item = request.Adapt<EducationLevelDto>().ToEntity();
        
        await _unitOfWork.EducationLevels.CreateAsync(item, cancellationToken);
        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // The key is nameof(EducationLevel), the text "EducationLevel"; IMemoryCache.Remove does
        // nothing when no entry has that key.
        _cache.Remove(nameof(EducationLevel));
        return Result.Ok(item.Id);
    }
}
