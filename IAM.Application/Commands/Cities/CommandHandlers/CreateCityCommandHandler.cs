/*
 * Creates a city from CreateCityCommand, saves it and evicts the "City" cache entry. It then
 * returns the new entity's id.
 */
using System.Threading;
using System.Threading.Tasks;
using IAM.Application.Commands.Cities.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;


namespace IAM.Application.Commands.Cities.CommandHandlers
{
    public class CreateCityCommandHandler : ICommandHandler<CreateCityCommand, CityId>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        public CreateCityCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
        }

        public async Task<Result<CityId>> Handle(CreateCityCommand request, CancellationToken cancellationToken)
        {
            // Mapster copies matching properties from the command into a CityDto, which ToEntity
            // then turns into the entity to store.
            var item = request.Adapt<CityDto>().ToEntity();
            await _unitOfWork.Cities?.CreateAsync(item, cancellationToken);
            await _unitOfWork.SaveChangesAsync(cancellationToken);
            // Eviction comes after the save, so a failed save throws first and leaves the cached
            // entry untouched.
            _cache.Remove("City");
            return Result.Ok(item.Id);
        }
    }
}
