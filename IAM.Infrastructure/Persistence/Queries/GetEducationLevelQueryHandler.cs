/*
 * Returns one page of active education levels as EducationLevelDto. All education levels are
 * cached in shared memory under the key "EducationLevel". They are read through the unit of work
 * with GetEducationLevelsSpecification only when the key is absent. Each request filters the
 * cached list to active entries, applies its own specification, counts the result and then takes
 * one page, which Mapster maps to DTOs.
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
///     Manejador para consultar los niveles educativos de los usuarios
/// </summary>
public class GetEducationLevelQueryHandler : IQueryHandler<GetEducationLevelQuery, PaginatedList<EducationLevelDto>>
{
    /// <summary>
    /// The memory cache is shared, so a list stored by one request serves later requests until it
    /// expires.
    /// </summary>
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    private readonly IAMCacheSettings _optionsIamCacheSettings;

    /// <summary>
    ///     Inicializar acceso a objetos
    /// </summary>
    /// <param name="unitOfWork"></param>
    /// <param name="cache"></param>
    /// <param name="optionsIamCacheSettings"></param>
    public GetEducationLevelQueryHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
    }

    /// <summary>
    ///     Método para administrar la solicitud interna
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<Result<PaginatedList<EducationLevelDto>>> Handle(GetEducationLevelQuery request, CancellationToken cancellationToken)
    {
        if (!_cache.TryGetValue("EducationLevel", out List<Domain.Domains.EducationLevel>? entities))
        {
            entities = _unitOfWork.EducationLevels.FindWithSpecificationPattern(new GetEducationLevelsSpecification()).ToList();
            // Sliding and absolute expiry are both |ExpireSeconds - 10| seconds, so 120 gives 110.
            // The entry is given a size of 51200 for any size limit on the cache.
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetPriority(CacheItemPriority.Normal)
                .SetSize(1024 * 50);
            _cache.Set("EducationLevel", entities, cacheEntryOptions);
        }

        // Inactive levels are dropped before the specification runs, and Count is taken before
        // paging, so the total spans every page.
        var count = _unitOfWork.EducationLevels.FindWithSpecificationPattern(entities!.Where(s => s.IsActive).ToList(), request.Specification).Count();
        // With Page 1 and PageCount 10, nothing is skipped and the first 10 are taken; missing
        // values default to exactly those numbers.
        var query = _unitOfWork.EducationLevels.FindWithSpecificationPattern(entities!.Where(s => s.IsActive).ToList(), request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take(request.PageCount ?? 10);


        var models = query.ProjectToType<EducationLevelDto>().ToList();
        var countResults = await PaginatedList<EducationLevelDto>.CreateAsync(models, count, request.Page ?? 1, request.PageCount ?? 10);

        return Result.Ok(countResults);
    }
}
