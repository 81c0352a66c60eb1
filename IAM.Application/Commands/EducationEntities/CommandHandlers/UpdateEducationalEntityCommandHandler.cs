/*
 * Updates the name and active flag of an educational entity. An empty Id fails as Invalid. The
 * entity is fetched with a GetEducationalEntitiesSpecification, and if it is absent the handler
 * fails as NotFound, using the Id's text. Otherwise both fields are overwritten, the repository's
 * Update is called and the changes are saved. The educational entity cache key is then removed and
 * the Id returned.
 */
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using MediatR;
using System.Linq;
using Error = IAM.Shared.Interfaces.ValidationErrors.Error;

namespace IAM.Application.Commands.EducationEntities.CommandHandlers;

public class UpdateEducationalEntityCommandHandler : IAM.Shared.Interfaces.ICommandHandler<UpdateEducationalEntityCommand,EducationalEntityId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;


    public UpdateEducationalEntityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<EducationalEntityId>> Handle(UpdateEducationalEntityCommand request, CancellationToken cancellationToken)
    {
        // Returning here skips the repository query entirely when the Id is empty.
        if (request.Id == EducationalEntityId.Empty)
        {
            return Result.Fail<EducationalEntityId>(Error.Invalid(request.Id.ToString()));
        }

        var entity = _unitOfWork.EducationalEntities.
            FindWithSpecificationPattern(new GetEducationalEntitiesSpecification(request.Id)).
            FirstOrDefault();

        if (entity is null)
        {
            return Result.Fail<EducationalEntityId>(Error.NotFound(request.Id.ToString()));
        }
        // Only Name and IsActive are taken from the command; every other field keeps its stored
        // value.
        entity.Name = request.Name;
        entity.IsActive = request.IsActive;


        _unitOfWork.EducationalEntities.Update(entity);

        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // If SaveChangesAsync throws, this line is never reached and the cached educational entity
        // data stays unchanged.
        _cache.Remove(IAM.Shared.Constants.CacheKeysConstants.EducationalEntity);

        return Result.Ok(entity.Id);

    }

}
