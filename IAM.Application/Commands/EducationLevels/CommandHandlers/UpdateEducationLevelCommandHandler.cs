/*
 * Applies an update command to a stored education level. It rejects an empty Id, then loads the
 * entity through GetEducationLevelsSpecification. It overwrites the entity's fields with the
 * command's values, then updates, saves and evicts the education-level cache entry. An empty or
 * unknown Id comes back as a failed Result.
 */
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.EducationLevels.CommandHandlers;

/// <summary>
/// UpdateEducationLevelCommandHandler.
/// </summary>
public class UpdateEducationLevelCommandHandler : ICommandHandler<UpdateEducationLevelCommand, 
    IAM.Shared.Ids.EducationLevelId>
{
    #region Fields
    
    private readonly IUnitOfWork _unitOfWork;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IMemoryCache _cache;
    #endregion

    public UpdateEducationLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<IAM.Shared.Ids.EducationLevelId>> Handle(UpdateEducationLevelCommand request,
        CancellationToken cancellationToken)
    {
        // Repeats the validator's Empty check, so an empty Id fails with Error.Invalid before any
        // lookup is made.
        if (request.Id == Shared.Ids.EducationLevelId.Empty)
        {
            return Result.Fail<IAM.Shared.Ids.EducationLevelId>(Shared.Interfaces.ValidationErrors.Error.Invalid(request.Id.ToString()));
        }
        
        // FirstOrDefault takes the first match, or null when the specification matches nothing.
        var entity = _unitOfWork.EducationLevels.FindWithSpecificationPattern(
            new GetEducationLevelsSpecification(request.Id)).FirstOrDefault();
        
        // An unknown Id gives Error.NotFound built from the Id's text instead of an exception.
        if (entity is null)
        {
            return Result.Fail<IAM.Shared.Ids.EducationLevelId>(Shared.Interfaces.ValidationErrors.Error.NotFound(request.Id.ToString()));
        }
        
        // Every value is copied as given, including the eleven UiOption fields the command's
        // constructor does not set. An option the caller leaves out therefore replaces the stored
        // one with its default.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;
        entity.Country = request.Country;
        entity.College = request.College;
        entity.EducationalEntity = request.EducationalEntity;
        entity.EducationalEntityOther = request.EducationalEntityOther;
        entity.Speciality = request.Speciality;
        entity.Grade = request.Grade;
        entity.GradeOff = request.GradeOff;
        entity.RegisterYear = request.RegisterYear;
        entity.StillStudying = request.StillStudying;
        entity.GraduationYear = request.GraduationYear;
        entity.IsTechnicalEducation = request.IsTechnicalEducation;
        
        _unitOfWork.EducationLevels.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // Eviction follows the save, so the cache entry is dropped only once SaveChangesAsync has
        // completed.
        _cache.Remove(nameof(EducationLevel));
        return Result.Ok(entity.Id);
    }
}
