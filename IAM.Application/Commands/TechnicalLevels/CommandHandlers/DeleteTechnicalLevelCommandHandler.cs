/*
 * Deletes a technical level by mapping the command to a DTO and then to an entity, marking it
 * deleted in the unit of work, committing, and evicting the cached technical level entry.
 */
using IAM.Application.Commands.TechnicalLevels.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.TechnicalLevels.CommandHandlers
{
    public class
        DeleteTechnicalLevelCommandHandler : ICommandHandler<DeleteTechnicalLevelCommand>
    {
        private readonly IMemoryCache _cache;
        private readonly IUnitOfWork _unitOfWork;

        public DeleteTechnicalLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
        }

        public async Task<Result> Handle(DeleteTechnicalLevelCommand request, CancellationToken cancellationToken)
        {
            // The entity is built from the request rather than loaded, so no existence check
            // happens here before Delete.
            var entity = request.Adapt<TechnicalLevelDto>().ToEntity();

            _unitOfWork.TechnicalLevels?.Delete(entity);
            await _unitOfWork.SaveChangesAsync(cancellationToken);

            _cache.Remove("TechnicalLevel");

            return Result.Ok(request.Id);
        }
    }
}
