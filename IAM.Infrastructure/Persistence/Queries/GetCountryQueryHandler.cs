/*
 * Returns one page of active countries as CountryDto. The full country list is held in the shared
 * memory cache under the key "Country". It is loaded through the unit of work with
 * GetCountriesSpecification only on a cache miss. The request's specification is applied twice to
 * the active cached entries, once to count all matches and once to cut out the requested page.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Application.Settings;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace IAM.Infrastructure.Persistence.Queries;

/// <summary>
///     Manejador para consultar los países de los usuarios
/// </summary>
public class GetCountryQueryHandler : IQueryHandler<GetCountryQuery, PaginatedList<CountryDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    private readonly IAMCacheSettings _optionsIamCacheSettings;

    /// <summary>
    ///     Inicializar acceso a objetos
    /// </summary>
    /// <param name="unitOfWork"></param>
    /// <param name="cache"></param>
    /// <param name="optionsIamCacheSettings"></param>
    public GetCountryQueryHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        // CurrentValue is captured once, so later changes to the cache settings reach this handler
        // only when a new instance is built.
        _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
    }

    /// <summary>
    ///     Método para administrar la solicitud interna
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<Result<PaginatedList<CountryDto>>> Handle(GetCountryQuery request, CancellationToken cancellationToken)
    {
        if (!_cache.TryGetValue("Country", out List<Domain.Domains.Country>? entities))
        {
            entities = _unitOfWork.Countries.FindWithSpecificationPattern(new GetCountriesSpecification()).ToList();
            // Both expiries equal |ExpireSeconds - 10| seconds; for example, 60 gives 50. The
            // entry's size of 51200 counts against the cache's size limit when one is set.
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetPriority(CacheItemPriority.Normal)
                .SetSize(1024 * 50);
            _cache.Set("Country", entities, cacheEntryOptions);
        }

        // Only active countries reach the request's specification. The count is taken before
        // paging, so it covers every matching country.
        var count = _unitOfWork.Countries.FindWithSpecificationPattern(entities!.Where(s => s.IsActive).ToList(), request.Specification)
            .Count();
        // Page 2 with PageCount 25 skips 25 and takes 25; null values fall back to page 1 and 10
        // items.
        var query = _unitOfWork.Countries.FindWithSpecificationPattern(entities!.Where(s => s.IsActive).ToList(), request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take(request.PageCount ?? 10);


        var models = query.ProjectToType<CountryDto>().ToList();
        var countResults = await PaginatedList<CountryDto>.CreateAsync(models, count, request.Page ?? 1, request.PageCount ?? 10);

        return Result.Ok(countResults);
    }
}
