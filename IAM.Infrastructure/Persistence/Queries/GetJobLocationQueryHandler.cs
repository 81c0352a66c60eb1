/*
 * Pages active job locations from an in-memory cache. The full job-location set is loaded through
 * GetJobLocationsSpecification(null) and stored under the key "JobLocation" in the shared
 * IMemoryCache. Each request then filters the cached list to active entries, applies the request's
 * specification to count and page them, and projects the page to JobLocationDto.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;
using Microsoft.AspNetCore.Http;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using IAM.Application.Settings;

namespace IAM.Infrastructure.Persistence.Queries;


public class GetJobLocationQueryHandler : IQueryHandler<GetJobLocationQuery, PaginatedList<JobLocationDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    private readonly IAMCacheSettings _optionsIamCacheSettings;
    public GetJobLocationQueryHandler(IUnitOfWork unitOfWork, IMemoryCache cache, IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
    }
    public async Task<Result<PaginatedList<JobLocationDto>>> Handle(GetJobLocationQuery request, CancellationToken cancellationToken)
    {
        if (!_cache.TryGetValue("JobLocation", out List<JobLocation>? entities))
        {
            entities = _unitOfWork.JobLocations.FindWithSpecificationPattern(new GetJobLocationsSpecification(null)).ToList();
            // Both sliding and absolute expiry use |ExpireSeconds - 10| seconds. ExpireSeconds 300
            // gives 290 seconds, and 5 gives 5 because of Math.Abs. Until the entry expires,
            // changes to job locations are not seen.
            MemoryCacheEntryOptions options = new MemoryCacheEntryOptions()
                .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetPriority(CacheItemPriority.Normal)
                .SetSize(1024 * 50);
            _cache.Set("JobLocation", entities, options);
        }
        // The IsActive filter runs on the cached list, so inactive entries stay cached and are
        // filtered out on every request. The filtered list is built twice, once for the count and
        // once for the page.
        var count = _unitOfWork.JobLocations.FindWithSpecificationPattern(entities.Where(s=>s.IsActive).ToList(), request.Specification).Count();
        var list = _unitOfWork.JobLocations
            .FindWithSpecificationPattern(entities.Where(s => s.IsActive).ToList(), request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take(request.PageCount ?? 10)
            .ProjectToType<JobLocationDto>().ToList();



        return Result.Ok(await PaginatedList<JobLocationDto>.CreateAsync(list, count, request.Page ?? 1, request.PageCount ?? 10));
    }

}
