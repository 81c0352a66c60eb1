/*
 * Answers paged nationality requests from a process-wide memory cache: on a miss, every
 * nationality matched by GetNationalitiesSpecification is loaded once and stored under the key
 * "Nationality". Each request then keeps only active entries, runs the request's specification
 * over them through the repository, counts the matches, cuts out the requested page, maps it to
 * NationalityDto with Mapster and returns a PaginatedList in a successful Result.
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
    public class GetNationalityQueryHandler : IQueryHandler<GetNationalityQuery, PaginatedList<NationalityDto>>, IRequestHandler<GetNationalityQuery, Result<PaginatedList<NationalityDto>>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IAMCacheSettings _optionsIamCacheSettings;

        public GetNationalityQueryHandler(
            IUnitOfWork unitOfWork,
            IMemoryCache cache,
            IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            // Settings are read once here, so this instance keeps the expiry it was built with
            // even if the monitored options change later.
            _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
        }

        public async Task<Result<PaginatedList<NationalityDto>>> Handle(GetNationalityQuery request, CancellationToken cancellationToken)
        {
            if (!_cache.TryGetValue("Nationality", out List<Nationality>? Nationality))
            {
                Nationality = _unitOfWork.Nationalities.FindWithSpecificationPattern(new GetNationalitiesSpecification())
                    .ToList();

                var cacheEntryOptions = new MemoryCacheEntryOptions()
                    .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetPriority(CacheItemPriority.Normal)
                    .SetSize(1024 * 50);

                _cache.Set("Nationality", Nationality, cacheEntryOptions);
            }

            var count = _unitOfWork.Nationalities
                .FindWithSpecificationPattern(Nationality.Where(s=>s.IsActive).ToList(),request.Specification).Count();
            var items = _unitOfWork.Nationalities
                .FindWithSpecificationPattern(Nationality.Where(s=>s.IsActive).ToList(),request.Specification)
                .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
                .Take(request.PageCount ?? 10)
                .ProjectToType<NationalityDto>()
                .ToList();
            return Result.Ok(await PaginatedList<NationalityDto>.CreateAsync(items, count,
                request.Page ?? 1, request.PageCount ?? 10));
        }
    }
