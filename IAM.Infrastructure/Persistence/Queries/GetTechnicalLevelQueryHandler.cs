/*
 * Returns one page of active technical levels as DTOs. The full table is read once through the
 * unit of work and kept in the shared memory cache under "TechnicalLevel", so later calls reuse
 * that list until the entry expires. Each call filters the cached list to active rows, applies the
 * request's specification twice (once to count all matches, once to take a page), then maps the
 * page with Mapster into a paginated result.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Application.Settings;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Infrastructure.Persistence.Queries;

public class GetTechnicalLevelQueryHandler : IQueryHandler<GetTechnicalLevelQuery, PaginatedList<TechnicalLevelDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IMemoryCache _cache;
    private readonly IAMCacheSettings _optionsIamCacheSettings;

    public GetTechnicalLevelQueryHandler(IUnitOfWork unitOfWork, IMemoryCache cache,
        IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        // CurrentValue is read once here, so a settings change only reaches handler instances
        // created after it.
        _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
    }

    public async Task<Result<PaginatedList<TechnicalLevelDto>>> Handle(GetTechnicalLevelQuery request,
        CancellationToken cancellationToken)
    {
        if (!_cache.TryGetValue("TechnicalLevel", out List<TechnicalLevel> model))
        {
            model = _unitOfWork.TechnicalLevels
                .FindWithSpecificationPattern(new GetTechnicalLevelsSpecification(null)).ToList(); // query db
            // Sliding and absolute expiry both use |ExpireSeconds - 10| seconds, so the entry is
            // dropped at that age however often it is read; 300 gives 290 seconds, 4 gives 6. The
            // size counts 51200 units against the cache's size limit when one is configured.
            var options = new MemoryCacheEntryOptions()
                .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetPriority(CacheItemPriority.Normal)
                .SetSize(1024 * 50);
            _cache.Set("TechnicalLevel", model, options);
        }

        // The count covers every active match before paging, so it is the total across all pages
        // rather than the size of this page.
        var count = _unitOfWork.TechnicalLevels
            .FindWithSpecificationPattern(model.Where(s => s.IsActive).ToList(), request.Specification).Count();
        var items = _unitOfWork.TechnicalLevels
            .FindWithSpecificationPattern(model.Where(s => s.IsActive).ToList(), request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take(request.PageCount ?? 10);
        var result = items.ProjectToType<TechnicalLevelDto>().ToList();
        return Result.Ok(await PaginatedList<TechnicalLevelDto>.CreateAsync(result, count, request.Page ?? 1,
            request.PageCount ?? 10));
    }
}
