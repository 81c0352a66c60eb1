/*
 * Creates, deletes and updates nationalities through the unit of work in the same way as the
 * language handlers, removing the cached "Nationality" entry after every save. Create maps the
 * command through NationalityDto into a new entity and returns its Id. Delete builds an entity
 * from the command's Id alone and deletes it without a lookup. Update refuses NationalityId.Empty,
 * loads the row through GetNationalitiesSpecification, fails if none is found, and otherwise
 * overwrites Name, NameAlt, IsNational and IsActive.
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

namespace IAM.Application.Commands.Nationalities.CommandHandlers
{

    public class CreateNationalityCommandHandler : ICommandHandler<Commands.CreateNationalityCommand, NationalityId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;


        public CreateNationalityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;

        }

        public async Task<Result<NationalityId>> Handle(Commands.CreateNationalityCommand request, CancellationToken cancellationToken)
        {
            // Mapster copies the command's properties onto NationalityDto by matching names, and
            // then ToEntity builds the entity to insert.
            var newNationality = request.Adapt<NationalityDto>();
            var entity = newNationality.ToEntity();
            await _unitOfWork.Nationalities.CreateAsync(entity, cancellationToken);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            // Evicted only after SaveChangesAsync, so a read that refills the cache sees the new
            // row.
            _cache.Remove("Nationality");
            return Result.Ok(entity.Id);
        }


    }

    public class DeleteNationalityCommandHandler : ICommandHandler<Commands.DeleteNationalityCommand>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;


        public DeleteNationalityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;

        }

        public async Task<Result> Handle(Commands.DeleteNationalityCommand request, CancellationToken cancellationToken)
        {
            // The entity is built from the Id alone, so the repository's Delete receives an object
            // that was never read from the store.
            var newNationality = request.Adapt<NationalityDto>();
            var entity = newNationality.ToEntity();
            _unitOfWork.Nationalities.Delete(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            _cache.Remove("Nationality");
            return Result.Ok(request.Id);
        }

    }

    public class UpdateNationalityCommandHandler : ICommandHandler<Commands.UpdateNationalityCommand, NationalityId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public UpdateNationalityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sharedLocalizer = sharedLocalizer;
        }

        public async Task<Result<NationalityId>> Handle(Commands.UpdateNationalityCommand request, CancellationToken cancellationToken)
        {
            // Matches the Id rule in UpdateNationalityCommandValidator, but answers with an
            // Invalid failure rather than running the query.
            if (request.Id == NationalityId.Empty)
            {
                return Result.Fail<NationalityId>(ValidationErrors.Error.Invalid(request.Id.ToString()));
            }
            var spec = new Specifications.GetNationalitiesSpecification(request.Id);
            // Gives null when no nationality matches the id, which leads to the NotFound failure
            // below.
            var entity = _unitOfWork.Nationalities.FindWithSpecificationPattern(spec).FirstOrDefault();
       
            if (entity == null)
            {
                // Return an error response if the entity is not found
                return Result.Fail<NationalityId>(ValidationErrors.Error.NotFound(_sharedLocalizer["Certificate"]));
            }
            // All four editable fields are overwritten. A null NameAlt in the command clears the
            // stored alternate name, and a command built without isNational writes false over the
            // stored flag.
            entity.Name = request.Name;
            entity.NameAlt = request.NameAlt;
            entity.IsNational = request.IsNational;
            entity.IsActive = request.IsActive;

            _unitOfWork.Nationalities.Update(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            _cache.Remove("Nationality");
            return Result.Ok(entity.Id);
        }
    }
}
