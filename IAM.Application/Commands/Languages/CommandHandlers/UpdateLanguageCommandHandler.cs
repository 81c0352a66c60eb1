/*
 * Updates an existing language. The id is checked against LanguageId.Empty and the entity is
 * looked up through GetLanguagesSpecification, and either a bad id or a missing row ends in a
 * failed Result before anything is written. On a match, Name and IsActive are copied onto the
 * loaded entity, the change is saved through the unit of work and the "Language" cache entry is
 * dropped.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using BT.Logger.Abstraction;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Languages.CommandHandlers
{
        public class UpdateLanguageCommandHandler : ICommandHandler<Commands.UpdateLanguageCommand, LanguageId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public UpdateLanguageCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sharedLocalizer = sharedLocalizer;
        }

        public async Task<Result<LanguageId>> Handle(Commands.UpdateLanguageCommand request, CancellationToken cancellationToken)
        {
            // UpdateLanguageCommandValidator has the same rule; here an empty id becomes an
            // Invalid failure instead of a lookup.
            if (request.Id == LanguageId.Empty)
            {
                return Result.Fail<LanguageId>(ValidationErrors.Error.Invalid(request.Id.ToString()));
            }
            var spec = new Specifications.GetLanguagesSpecification(request.Id);
            // FirstOrDefault takes the first match and gives null when the specification matches
            // nothing.
            var entity = _unitOfWork.Languages.FindWithSpecificationPattern(spec).FirstOrDefault();
       
            if (entity == null)
            {
                // Return an error response if the entity is not found
                return Result.Fail<LanguageId>(ValidationErrors.Error.NotFound(request.Id.ToString()));
            }
            // Only these two fields change; everything else on the loaded entity keeps its stored
            // value.
            entity.Name = request.Name;
            entity.IsActive = request.IsActive;

            _unitOfWork.Languages.Update(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            _cache.Remove("Language");
            return Result.Ok(entity.Id);
        }
    }
}
