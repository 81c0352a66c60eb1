/*
 * Creates a country. Mapster maps the command to a CountryDto, which is turned into an entity,
 * added through the unit of work's country repository and saved. The cached country data is then
 * evicted, and the new entity's Id is returned in a successful Result.
 */
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using IAM.Application.Commands.Countries.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Dto;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Constants;

namespace IAM.Application.Commands.Countries.CommandHandlers;

public class CreateCountryCommandHandler : IAM.Shared.Interfaces.ICommandHandler<CreateCountryCommand,CountryId>
{
  
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;


    public CreateCountryCommandHandler( IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<CountryId>> Handle(CreateCountryCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<CountryDto>().ToEntity();



        await _unitOfWork.Countries?.CreateAsync(entity, cancellationToken);

        await _unitOfWork.SaveChangesAsync(cancellationToken);

      

        // The cache entry is evicted only after SaveChangesAsync completes. If the save throws,
        // the cache is left as it was; after a successful save, the next read has to reload.
        _cache.Remove(CacheKeysConstants.Country);

        return Result.Ok(entity.Id);

    }


}
