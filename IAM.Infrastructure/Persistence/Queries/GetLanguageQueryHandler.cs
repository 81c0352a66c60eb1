/*
 * Serves a paged list of active languages as DTOs. The language list is loaded once into the
 * memory cache under the key "Language" and reused until it expires. Each call filters the cached
 * list to active entries and applies the request's specification twice: once to count every match,
 * and once to cut out one page. The count and the page are then wrapped in a successful result.
 */
using System.Diagnostics.CodeAnalysis;
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using OpenIddict.EntityFrameworkCore.Models;

namespace IAM.Infrastructure.Persistence.Queries;

public class GetLanguageQueryHandler(
    IUnitOfWork unitOfWork,
    IMemoryCache cache,
    IOptionsMonitor<Application.Settings.IAMCacheSettings> optionsIamCacheSettings)
    : IQueryHandler<GetLanguageQuery, PaginatedList<LanguageDto>>
{
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    private readonly IMemoryCache _cache = cache;
    /// <summary>
    /// CurrentValue is read once in the constructor, so this instance keeps the settings values it
    /// was built with.
    /// </summary>
    private readonly Application.Settings.IAMCacheSettings _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;

    public async Task<Result<PaginatedList<LanguageDto>>> Handle(GetLanguageQuery request,
        CancellationToken cancellationToken)
    {
        // On a miss, or after expiry, the list is reloaded from the unit of work and the cache is
        // refilled.
        if (!_cache.TryGetValue("Language", out List<Language>? dataListLanguages))
        {
            dataListLanguages = _unitOfWork.Languages
                .FindWithSpecificationPattern(new GetLanguagesSpecification()).ToList();

            var cacheOptions = new MemoryCacheEntryOptions()
                .SetSlidingExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetAbsoluteExpiration(TimeSpan.FromSeconds(Math.Abs(_optionsIamCacheSettings.ExpireSeconds - 10)))
                .SetPriority(CacheItemPriority.Normal)
                .SetSize(1024 * 50);

            _cache.Set("Language", dataListLanguages, cacheOptions);
        }

        // The total is counted before paging, so it covers every active match and not just the
        // current page.
        var totalLanguage = _unitOfWork.Languages
            .FindWithSpecificationPattern(
                dataListLanguages?.Where(s => s.IsActive)
                    .ToList(), request.Specification)
            .Count();

        var languages = _unitOfWork.Languages
            .FindWithSpecificationPattern(
                dataListLanguages?.Where(s => s.IsActive)
                    .ToList(), request.Specification)
            .Skip((request.Page.GetValueOrDefault(1) - 1) * request.PageCount.GetValueOrDefault(10))
            .Take(request.PageCount.GetValueOrDefault(10))
            .ProjectToType<LanguageDto>()
            .ToList();

        // The page number and size passed here use the same defaults as the skip and take above.
        return Result.Ok(await PaginatedList<LanguageDto>
            .CreateAsync(languages, totalLanguage, request.Page.GetValueOrDefault(1),
                request.PageCount.GetValueOrDefault(10)));
    }
}
