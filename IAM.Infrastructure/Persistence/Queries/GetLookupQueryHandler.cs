/*
 * Answers lookup queries for reference data. The requested entity type picks one repository, and
 * that repository's full list is cached under a per-entity key for ten minutes. Each call then
 * keeps the active rows, projects them into id/text pairs and pages the result. The database is
 * queried only when that key is missing or expired, so every request in the window reads the same
 * snapshot. City and Region lists are further narrowed by the parent id carried in the request,
 * and an entity type that matches no branch yields an empty page rather than an error.
 */
using IAM.Application;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Interfaces;
using IAM.Shared.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using IAM.Domain.Domains;
using IAM.Application.Persistence.Queries;
using IAM.Shared.Base;
using IAM.Shared;
using LazyCache;

namespace IAM.Infrastructure.Persistence.Queries;

public class GetLookupQueryHandler :
    IQueryHandler<GetLookupQuery, PaginatedList<LookupDictionary>>
{
    /// <summary>
    /// Shared cache holding whole entity lists keyed by entity name; inactive rows are stored too,
    /// because filtering happens after retrieval.
    /// </summary>
    readonly IAppCache _cache;
    /// <summary>
    /// Read once in the constructor from the accessor, so it reflects whatever request is in flight
    /// when the handler is created, and is null outside a request.
    /// </summary>
    private readonly HttpContext? _httpContext;
    private readonly IStringLocalizer<GetLookupQueryHandler> _localizer;
    private readonly IUnitOfWork _unitOfWork;

    /// <summary>
    /// The accessor itself is not kept; only its HttpContext at construction time is stored.
    /// </summary>
    public GetLookupQueryHandler(IUnitOfWork unitOfWork, IAppCache cache,
        IHttpContextAccessor contextAccessor, IStringLocalizer<GetLookupQueryHandler> localizer)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _localizer = localizer;
        _httpContext = contextAccessor.HttpContext;
    }

    public async Task<Result<PaginatedList<LookupDictionary>>> Handle(GetLookupQuery request,
        CancellationToken cancellationToken)
    {
        // Starts empty so an Entity type with no matching branch falls through to an empty page.
        // The branches are separate if statements, but each compares Entity to a different type,
        // so at most one assigns lst.
        var lst = new List<LookupDictionary>();

        // The factory runs only on a cache miss, and ToList stores a materialised list rather than
        // a deferred query tied to the unit of work. The active filter, the 1,000,000 cap and the
        // projection run on every call and build a new list, leaving the cached one untouched.
        // Text falls back to Name when NameAlt is empty. Otherwise it picks by the thread culture:
        // with Name "A" and NameAlt "B", a right-to-left culture gives "A" and a left-to-right one
        // gives "B".
        if (request.Entity == typeof(Nationality))
            lst = (_cache.GetOrAdd("Nationality", cache =>
            {
                // Absolute expiry drops the entry ten minutes after it was added, however often it
                // is read, so database edits appear here within that window.
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Nationalities.FindWithSpecificationPattern(new GetNationalitiesSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = string.IsNullOrEmpty(s.NameAlt)
                    ? s.Name
                    : (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? s.Name : s.NameAlt
                    )
            })).ToList();


        // Descending on a bool puts IsNational true first, and the remaining countries follow by
        // Name using the default string comparer. Display text follows the same culture rule as
        // nationalities.
        if (request.Entity == typeof(Country))
            lst = (_cache.GetOrAdd("Country", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Countries.FindWithSpecificationPattern(new GetCountriesSpecification()).ToList();
            }).Where(s => s.IsActive).OrderByDescending(s => s.IsNational).ThenBy(s => s.Name)
                    .Skip(0)
                    .Take(1000000)
                    .Select(s => new LookupDictionary()
                    {
                        id = s.Id.Value.ToString(),
                        text = string.IsNullOrEmpty(s.NameAlt)
                            ? s.Name
                            : (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? s.Name : s.NameAlt
                            )
                    })
                ).ToList();

        // Cities are kept only when RegionId's string form equals request.Id exactly, so a null or
        // differently formatted Id gives an empty list. The cache still holds every city, so one
        // entry serves all regions.
        if (request.Entity == typeof(City))
            lst = (_cache.GetOrAdd("City", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Cities.FindWithSpecificationPattern(new GetCitiesSpecification()).ToList();
            }).Where(s => s.IsActive).Where(s => s.RegionId.ToString() == request.Id).Skip(0).Take(1000000).Select(s =>
                new LookupDictionary()
                {
                    id = s.Id.Value.ToString(),
                    text = string.IsNullOrEmpty(s.NameAlt)
                        ? s.Name
                        : (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? s.Name : s.NameAlt)
                })
            ).ToList();

        // Same parent filtering as cities, keyed on CountryId, so a caller usually picks a
        // country, then a region, then a city.
        if (request.Entity == typeof(Region))
            lst = (_cache.GetOrAdd("Region", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Regions.FindWithSpecificationPattern(new GetRegionsSpecification()).ToList();
            }).Where(s => s.IsActive).Where(s => s.CountryId.ToString() == request.Id).Skip(0).Take(1000000).Select(s =>
                new LookupDictionary()
                {
                    id = s.Id.Value.ToString(),
                    text = string.IsNullOrEmpty(s.NameAlt)
                        ? s.Name
                        : (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? s.Name : s.NameAlt)
                })
            ).ToList();

        // From here on, text is Name alone, with no alternate name or culture check. No sorting is
        // applied, so items keep the order the specification query returned.
        if (request.Entity == typeof(EducationLevel))
            lst = (_cache.GetOrAdd("EducationLevel", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.EducationLevels.FindWithSpecificationPattern(new GetEducationLevelsSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name

            }).ToList());


        if (request.Entity == typeof(EducationalEntity))
            lst = (_cache.GetOrAdd("EducationalEntity", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.EducationalEntities.FindWithSpecificationPattern(new GetEducationalEntitiesSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name

            }).ToList());

        if (request.Entity == typeof(JobLocation))
            lst = (_cache.GetOrAdd("JobLocation", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.JobLocations.FindWithSpecificationPattern(new GetJobLocationsSpecification()).ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name
            }).ToList());

        if (request.Entity == typeof(Language))
            lst = (_cache.GetOrAdd("Language", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Languages.FindWithSpecificationPattern(new GetLanguagesSpecification()).ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
                {
                    id = s.Id.Value.ToString(),
                    text = s.Name
                }

            ).ToList());

        if (request.Entity == typeof(LanguageLevel))
            lst = (_cache.GetOrAdd("LanguageLevel", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.LanguageLevels.FindWithSpecificationPattern(new GetLanguageLevelsSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
                {
                    id = s.Id.Value.ToString(),
                    text = s.Name
                }

            ).ToList());

        // Same pattern again: its own cache key, ten-minute expiry, active filter and Name as
        // text.
        if (request.Entity == typeof(ProjectType))
            lst = (_cache.GetOrAdd("ProjectType", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.ProjectTypes.FindWithSpecificationPattern(new GetProjectTypesSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name
            }).ToList());

        if (request.Entity == typeof(TechnicalLevel))
            lst = (_cache.GetOrAdd("TechnicalLevel", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.TechnicalLevels.FindWithSpecificationPattern(new GetTechnicalLevelsSpecification())
                    .ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name
            }).ToList());

        if (request.Entity == typeof(Technical))
            lst = (_cache.GetOrAdd("Technical", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.Technicals.FindWithSpecificationPattern(new GetTechnicalsSpecification()).ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name
            }).ToList());

        // Last branch. Adding an entity means a new branch with its own unique cache key, or it
        // would share another entity's cached list.
        if (request.Entity == typeof(RelationType))
            lst = (_cache.GetOrAdd("RelationType", cache =>
            {
                cache.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10);
                return _unitOfWork.RelationTypes.FindWithSpecificationPattern(new GetRelationTypesSpecification()).ToList();
            }).Where(s => s.IsActive).Skip(0).Take(1000000).Select(s => new LookupDictionary()
            {
                id = s.Id.Value.ToString(),
                text = s.Name
            }).ToList());

        // Paging happens in memory over the finished list, with lst.Count passed as the total so
        // page counts cover every active match. Page and page size default to 1 and 10 when the
        // request leaves them null; with 25 matches that asks for the first page of ten.
        var data = await PaginatedList<LookupDictionary>.CreateAsync(lst, lst.Count, request.Page ?? 1,
            request.PageCount ?? 10);
        // Always wraps the page in a successful Result; no active rows or an unknown entity
        // produce an Ok holding an empty list.
        return Result.Ok(data);
    }
}
