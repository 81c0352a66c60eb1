/*
 * Answers a paged user-profile query: the request's specification filters the profiles, the full
 * match count is taken, and one page is loaded and turned into profile DTOs in memory. Related
 * entities that are absent map to empty DTOs instead of null, and child collections are copied
 * with Mapster. Each DTO also carries a completeness status that ProfileStatus builds from the
 * profile's child collections, its Extra flags and its English names. The page, the total count
 * and the page settings go to PaginatedList.CreateAsync, and its list is returned inside
 * Result.Ok.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using LazyCache;
using Mapster;
using MediatR;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace IAM.Infrastructure.Persistence.Queries;

public class GetUserProfileQueryHandler : IQueryHandler<GetUserProfileQuery, PaginatedList<UserProfileDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IAppCache _cache;
    private readonly ISender _sender;
    private readonly HttpContext? _httpContext;

    public GetUserProfileQueryHandler(IUnitOfWork unitOfWork, IAppCache cache, IHttpContextAccessor contextAccessor, ISender sender)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sender = sender;
        _httpContext = contextAccessor.HttpContext;
    }
    public async Task<Result<PaginatedList<UserProfileDto>>> Handle(GetUserProfileQuery request, CancellationToken cancellationToken)
    {
        // Counts every profile that matches the specification, not just the current page, so the
        // caller can tell how many pages exist; the specification is applied a second time below
        // to fetch the page itself.
        var totalItems = _unitOfWork.UserProfiles.FindWithSpecificationPattern(request.Specification).Count();
        // Page and PageCount default to 1 and 10; with Page 3 and PageCount 10 this skips (3 - 1)
        // * 10 = 20 rows and takes the next 10. ToList runs the query before Select, so the
        // mapping, the Mapster calls and ProfileStatus work on loaded objects rather than being
        // translated into the query. Region's Id is read from City.RegionId, and RegionId is set
        // whenever a city is loaded, even without its Region. The user's display name joins the
        // three names with spaces, so a null FatherName leaves a double space.
        var source = _unitOfWork.UserProfiles.FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take((request.PageCount ?? 10)).ToList().Select(s => new UserProfileDto
            {
                Id = s.Id!.Value,
                Birthdate = s.Birthdate,
                FirstName = s.FirstName,
                FatherName = s.FatherName ?? "",
                FamilyName = s.FamilyName ?? "",
                City = (s.CityId.HasValue && s.City is not null) ? new() { Id = s.City.Id!.Value, Name = s.City.Name } : new(),
                CityId = s.CityId.HasValue ? s.CityId.Value!.Value : null,
                Country = (s.CountryId.HasValue && s.Country is not null) ? new() { Id = s.Country.Id!.Value, Name = s.Country.Name } : new(),
                CountryId = s.CountryId.HasValue ? s.CountryId.Value!.Value : null,
                Region = (s.CityId.HasValue && s.City is not null && s.City.Region is not null) ? new() { Id = s.City.RegionId!.Value, Name = s.City.Region.Name ?? "" } : new(),
                RegionId = (s.CityId.HasValue && s.City is not null) ? s.City.RegionId!.Value : null,
                Gender = (s.Gender.HasValue) ? s.Gender.Adapt<string>() : "",
                RelationType = (s.RelationTypeId.HasValue && s.RelationType is not null) ? new() { Id = s.RelationTypeId.Value!.Value, Name = s.RelationType.Name ?? "" } : new(),
                RelationTypeId = s.RelationTypeId.HasValue ? s.RelationTypeId.Value!.Value : null,
                Nationality = (s.NationalityId.HasValue && s.Nationality is not null) ? new() { Id = s.Nationality.Id!.Value, Name = s.Nationality.Name, IsActive = s.Nationality.IsActive, IsNational = s.Nationality.IsNational } : new(),
                NationalityId = s.NationalityId.HasValue ? s.NationalityId.Value!.Value : null,
                NationalId = s.NationalId.Value!,
                UserId = s.UserId,
                FirstNameEn = s.FirstNameEn,
                FatherNameEn = s.FatherNameEn,
                FamilyNameEn = s.FamilyNameEn,
                Mobile = s.Mobile.Value,
                Avatar = s.Avatar,
                IsPublic = s.IsPublic,
                IsActive = s.IsActive,
                User = (s.User is not null) ? new() { Id = s.UserId, UserName = s.User.UserName, Email = s.User.Email, Name = s.FirstName + " " + s.FatherName + " " + s.FamilyName } : new(),
                UserProfileEducations = s.UserProfileEducations.Adapt<List<UserProfileEducationDto>>(),
                UserProfileExperiences = s.UserProfileExperiences.Adapt<List<UserProfileExperienceDto>>(),
                UserProfileLanguages = s.UserProfileLanguages.Adapt<List<UserProfileLanguageDto>>(),
                UserProfileProjects = s.UserProfileProjects.Adapt<List<UserProfileProjectDto>>(),
                UserProfileTrainings = s.UserProfileTrainings.Adapt<List<UserProfileTrainingDto>>(),
                UserProfileProgrammingSkills = s.UserProfileProgrammingSkills.Adapt<List<UserProfileProgrammingSkillDto>>(),
                UserProfileGuardianId = s.UserProfileGuardianId.HasValue ? s.UserProfileGuardianId.Value!.Value : null,
                UserGuardianId = s.UserGuardianId,
                UserProfileGuardian = s.GetGuardian().Adapt<UserProfileGuardianDto>(),
                Extra = s.Extra,
                ProfileStatus = ProfileStatus(s)
            }).ToList();

        // The list is already sliced at this point; totalItems is the unpaged count from above,
        // and the page and size use the same defaults as the Skip and Take.
        return Result.Ok(await PaginatedList<UserProfileDto>.CreateAsync(source, totalItems, request.Page ?? 1, request.PageCount ?? 10));
    }

    /// <summary>
    /// Derives completeness from six sections: education, certificates, experience, languages,
    /// technologies and personal. Certificates, experience and technologies count as done either
    /// when their child list has entries or when Extra holds the matching resume_ key with exactly
    /// the value "true"; personal needs all three English names to be non-empty.
    /// </summary>
    private ProfileStatusDto ProfileStatus(UserProfile src)
    {
        // IsCompleted needs all six sections, and CanRegister needs the same five without
        // certificates. Complete gives the five list sections 1 point each and personal 5 points,
        // divides by 10 as a decimal and scales to 100: education, languages and the English names
        // give (1 + 1 + 5) / 10 * 100 = 70, while all five list sections without the names give
        // only 50.
        var result = new ProfileStatusDto()
        {
            UserId = src.UserId,
            UserProfileId = src.Id!.Value,
            IsCompleted = src.UserProfileEducations.Count > 0 &&
                        (src.Extra.Any(s => s.Key == "resume_certificates" && s.Value == "true") || src.UserProfileTrainings.Count > 0) &&
                        (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "true") || src.UserProfileExperiences.Count > 0) &&
                        src.UserProfileLanguages.Count > 0 &&
                        (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "true") || src.UserProfileProgrammingSkills.Count > 0) &&
                        (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn)),
            CanRegister = src.UserProfileEducations.Count > 0 &&
                        (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "true") || src.UserProfileExperiences.Count > 0) &&
                        src.UserProfileLanguages.Count > 0 &&
                        (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "true") || src.UserProfileProgrammingSkills.Count > 0) &&
                        (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn)),
            Complete = (((decimal)((src.UserProfileEducations.Count > 0 ? 1 : 0) +
                        ((src.Extra.Any(s => s.Key == "resume_certificates" && s.Value == "true") || src.UserProfileTrainings.Count > 0) ? 1 : 0) +
                        ((src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "true") || src.UserProfileExperiences.Count > 0) ? 1 : 0) +
                        (src.UserProfileLanguages.Count > 0 ? 1 : 0) +
                        ((src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "true") || src.UserProfileProgrammingSkills.Count > 0) ? 1 : 0) +
                       ((!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn)) ? 5 : 0))
                        / 10) * 100)
        };
        // Each check below puts its section into exactly one of CompletedSections or
        // MissingSections by repeating the tests used for the flags above, so a change to any rule
        // has to be made in both places.
        if (src.UserProfileEducations.Count > 0)
            result.CompletedSections.Add("education");
        else
            result.MissingSections.Add("education");

        if (src.Extra.Any(s => s.Key == "resume_certificates" && s.Value == "true") || src.UserProfileTrainings.Count > 0)
            result.CompletedSections.Add("certificates");
        else
            result.MissingSections.Add("certificates");

        if (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "true") || src.UserProfileExperiences.Count > 0)
            result.CompletedSections.Add("experience");
        else
            result.MissingSections.Add("experience");

        if (src.UserProfileLanguages.Count > 0)
            result.CompletedSections.Add("languages");
        else
            result.MissingSections.Add("languages");

        if (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "true") || src.UserProfileProgrammingSkills.Count > 0)
            result.CompletedSections.Add("technologies");
        else
            result.MissingSections.Add("technologies");

        // Personal counts as missing if any one of the three English names is null or empty, even
        // when the other two are filled in.
        if (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn))
            result.CompletedSections.Add("personal");
        else
            result.MissingSections.Add("personal");

        return result;
    }
}
