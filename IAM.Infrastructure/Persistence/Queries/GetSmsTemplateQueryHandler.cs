/*
 * Serves paged SMS templates the same way as the other lookup handlers. It caches every template
 * from GetSmsTemplatesSpecification under "SmsTemplate", then filters to active templates, applies
 * the request's specification, counts the matches, pages them and maps them to SmsTemplateDto. The
 * cache settings here are injected as a plain IAMCacheSettings instance rather than through an
 * options monitor.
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

namespace IAM.Infrastructure.Persistence.Queries;
    public class GetSmsTemplateQueryHandler : IQueryHandler<GetSmsTemplateQuery, PaginatedList<SmsTemplateDto>>, IRequestHandler<GetSmsTemplateQuery, Result<PaginatedList<SmsTemplateDto>>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMemoryCache _cache;
        private readonly IAMCacheSettings _optionsIamCacheSettings;

        public GetSmsTemplateQueryHandler(
            IUnitOfWork unitOfWork,
            IMemoryCache cache,
            IAMCacheSettings optionsIamCacheSettings)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            // The settings object is used as injected, so the expiry follows whatever instance the
            // container supplies.
            _optionsIamCacheSettings = optionsIamCacheSettings;
        }

        public async Task<Result<PaginatedList<SmsTemplateDto>>> Handle(GetSmsTemplateQuery request, CancellationToken cancellationToken)
        {
            if (!_cache.TryGetValue("SmsTemplate", out List<SmsTemplate>? SmsTemplate))
            {
                SmsTemplate = _unitOfWork.SmsTemplates.FindWithSpecificationPattern(new GetSmsTemplatesSpecification())
                    .ToList();

                var cacheEntryOptions = new MemoryCacheEntryOptions()
                    .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                    .SetPriority(CacheItemPriority.Normal)
                    .SetSize(1024 * 50);

                _cache.Set("SmsTemplate", SmsTemplate, cacheEntryOptions);
            }

            var count = _unitOfWork.SmsTemplates
                .FindWithSpecificationPattern(SmsTemplate.Where(s=>s.IsActive).ToList(),request.Specification).Count();
            var items = _unitOfWork.SmsTemplates
                .FindWithSpecificationPattern(SmsTemplate.Where(s=>s.IsActive).ToList(),request.Specification)
                .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
                .Take(request.PageCount ?? 10)
                .ProjectToType<SmsTemplateDto>()
                .ToList();
            return Result.Ok(await PaginatedList<SmsTemplateDto>.CreateAsync(items, count,
                request.Page ?? 1, request.PageCount ?? 10));
        }
    }
