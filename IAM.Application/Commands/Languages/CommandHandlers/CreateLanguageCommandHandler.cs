/*
 * Creates a language from a CreateLanguageCommand: Mapster copies the command onto a LanguageDto,
 * ToEntity turns that into an entity, and the unit of work adds and saves it. The cached
 * "Language" entry is then dropped so later reads rebuild it, and the saved entity's Id is
 * returned.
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
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Languages.CommandHandlers
{
    public class CreateLanguageCommandHandler : ICommandHandler<Commands.CreateLanguageCommand, LanguageId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;


        public CreateLanguageCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;

        }

        public async Task<Result<LanguageId>> Handle(Commands.CreateLanguageCommand request, CancellationToken cancellationToken)
        {
            var newLanguage = request.Adapt<LanguageDto>();
            var entity = newLanguage.ToEntity();
            await _unitOfWork.Languages.CreateAsync(entity, cancellationToken);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            // Eviction comes after the save, so a read that refills the cache cannot pick up the
            // list from before the insert.
            _cache.Remove("Language");
            return Result.Ok(entity.Id);
        }
    }
}
