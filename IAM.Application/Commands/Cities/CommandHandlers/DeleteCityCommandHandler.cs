/*
 * Deletes a city by id, saves, evicts the "City" cache entry and returns success carrying the id.
 */
using IAM.Application.Commands.Cities.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Cities.CommandHandlers
{
    public class DeleteCityCommandHandler : ICommandHandler<DeleteCityCommand>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        public DeleteCityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
        }

        public async Task<Result> Handle(DeleteCityCommand request, CancellationToken cancellationToken)
        {
            // Only stages the removal; nothing reaches the store until SaveChangesAsync on the
            // next line.
            _unitOfWork.Cities?.DeleteById(request.Id);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            _cache.Remove("City");
            return Result.Ok(request.Id);
        }
    }
}
