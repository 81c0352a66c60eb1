/*
 * Returns paged regions from an in-memory copy of all regions matched by GetRegionsSpecification,
 * kept under the cache key "Region". After a cache miss fills the entry, each request takes the
 * active regions, applies its own specification through the repository and counts the matches. It
 * then skips to the requested page, projects the rows to RegionDto and wraps them with the count
 * in a PaginatedList inside a successful Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace IAM.Infrastructure.Persistence.Queries;
    public class GetRegionQueryHandler : IQueryHandler<GetRegionQuery, PaginatedList<RegionDto>>, IRequestHandler<GetRegionQuery, Result<PaginatedList<RegionDto>>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IAMCacheSettings _optionsIamCacheSettings;

        public GetRegionQueryHandler(
            IUnitOfWork unitOfWork,
            IMemoryCache cache,
            IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
        }

        public async Task<Result<PaginatedList<RegionDto>>> Handle(GetRegionQuery request, CancellationToken cancellationToken)
        {
            // A hit skips the repository completely, so region changes appear only after the entry
            // expires.
            if (!_cache.TryGetValue("Region", out List<Region>? Region))
            {
                Region = _unitOfWork.Regions.FindWithSpecificationPattern(new GetRegionsSpecification())
                    .ToList();

                var cacheEntryOptions = new MemoryCacheEntryOptions()
                    .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetPriority(CacheItemPriority.Normal)
                    .SetSize(1024 * 50);

                _cache.Set("Region", Region, cacheEntryOptions);
            }

            var count = _unitOfWork.Regions
                .FindWithSpecificationPattern(Region.Where(s=>s.IsActive).ToList(),request.Specification).Count();
            var items = _unitOfWork.Regions
                .FindWithSpecificationPattern(Region.Where(s=>s.IsActive).ToList(),request.Specification)
                .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
                .Take(request.PageCount ?? 10)
                .ProjectToType<RegionDto>()
                .ToList();
            return Result.Ok(await PaginatedList<RegionDto>.CreateAsync(items, count,
                request.Page ?? 1, request.PageCount ?? 10));
        }
    }
