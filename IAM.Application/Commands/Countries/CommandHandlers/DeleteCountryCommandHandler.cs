/*
 * Deletes a country without loading it first. The command carries only an Id; it is mapped through
 * a CountryDto to an entity, which is passed to the repository's Delete. The change is then saved
 * and the country cache entry is removed.
 */
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using IAM.Application.Commands.Countries.Commands;
using IAM.Application.Interfaces;
using MediatR;
using IAM.Application.Dto;
using IAM.Shared.Base;
using IAM.Shared.Constants;

namespace IAM.Application.Commands.Countries.CommandHandlers;

public class DeleteCountryCommandHandler : IAM.Shared.Interfaces.ICommandHandler<DeleteCountryCommand>
{
  
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;


    public DeleteCountryCommandHandler( IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteCountryCommand request, CancellationToken cancellationToken)
    {
        var entity = request.Adapt<CountryDto>().ToEntity();

        _unitOfWork.Countries?.Delete(entity);

        await _unitOfWork.SaveChangesAsync(cancellationToken);

        // This line runs only after SaveChangesAsync has returned, so a save that throws leaves
        // the cached country data in place.
        _cache.Remove(CacheKeysConstants.Country);

        return Result.Ok(request.Id);

    }


}
