/*
 * Answers a paged query for user accounts by counting the users that match the request's
 * specification, then loading one page of them and projecting each into a UserIdentityDto with its
 * profiles, containers and selected containers. Each profile in that projection gets a
 * ProfileStatusDto from ProfileStatus, which scores six resume sections and sorts them into
 * completed and missing lists. The page and the total count are wrapped in a PaginatedList and
 * returned as a successful Result. A missing page number defaults to 1 and a missing page size to
 * 10, the same in both the paging and the result.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using LazyCache;
using Mapster;

namespace IAM.Infrastructure.Persistence.Queries;

/// <summary>
/// Query handler returning one page of user identities with nested profile, container and
/// selected-container data.
/// </summary>
public class GetUserIdentityQueryHandler : IQueryHandler<GetUserIdentityQuery, PaginatedList<UserIdentityDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IAppCache _cache;
    private readonly ISender _sender;
    
    /// <summary>
    /// Taken from the accessor once in the constructor, so it holds whatever request context the
    /// accessor had when the handler was built.
    /// </summary>
    private readonly HttpContext _httpContext;

    public GetUserIdentityQueryHandler(IUnitOfWork unitOfWork, IAppCache cache, IHttpContextAccessor contextAccessor, ISender sender)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sender = sender;
        _httpContext = contextAccessor.HttpContext;
    }

    public async Task<Result<PaginatedList<UserIdentityDto>>> Handle(GetUserIdentityQuery request, CancellationToken cancellationToken)
    {
        // The count runs over the whole specification result before any paging, so it is the total
        // across all pages, not the size of this page.
        var count = _unitOfWork.Users.FindWithSpecificationPattern(request.Specification).Count();
        // Skip is (page - 1) * size: page 3 with size 10 skips 20 and takes 10, and a null page
        // becomes 1 and skips nothing. ToList runs before Select, so the projection, including the
        // ProfileStatus call, runs in memory on the loaded page. The display name is the first
        // name of the profile whose Id equals UserProfileId, used when that id is set and the user
        // has any profiles. Otherwise it is the value of the "name" claim, and failing that the
        // email. IsActive is true only when LockoutEnd is null.
        var items = _unitOfWork.Users.FindWithSpecificationPattern(request.Specification).Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take((request.PageCount ?? 10)).ToList()
            .Select(user => new UserIdentityDto
            {
                Id = user.Id,
                Name = user.UserProfileId != null && user.UserProfiles.Any() 
                    ? user.UserProfiles.FirstOrDefault(x => x.Id == user.UserProfileId)!.FirstName 
                    : user.Claims.FirstOrDefault(s=>s.ClaimType=="name")?.ClaimValue??user.Email,
                Email = user.Email,
                EmailConfirmed = user.EmailConfirmed,
                IsActive = user.LockoutEnd == null,
                LockoutEnd = user.LockoutEnd,
                PhoneNumber = user.PhoneNumber,
                PhoneNumberConfirmed = user.PhoneNumberConfirmed,
                UserName = user.UserName,
                UserProfiles = user.UserProfiles.Select(s => new UserProfileDto
                {
                    Id = s.Id.Value,
                    Birthdate = s.Birthdate,
                    FirstName = s.FirstName,
                    FatherName = s.FatherName??"",
                    Avatar = s.Avatar,
                    FamilyName = s.FamilyName??"",
                    Country = s.CountryId != null && s.Country!=null ? new CountryDto{Id = s.CountryId!.Value.Value, Name = s.Country.Name??""}:new CountryDto(),
                    CountryId = s.CountryId != null ? s.CountryId!.Value.Value : null,
                    City = s.CityId != null && s.City!=null ? new CityDto{Id = s.CityId!.Value.Value, Name = s.City.Name??""}:new CityDto(),
                    CityId = s.CityId != null ? s.CityId!.Value.Value : null,
                    RelationType = s.RelationTypeId != null && s.RelationType!=null ? new RelationTypeDto
                    {
                        Id = s.RelationTypeId!.Value.Value, Name = s.RelationType.Name??""
                    }:new RelationTypeDto(),
                    RelationTypeId = s.RelationTypeId != null ? s.RelationTypeId!.Value.Value : null,
                    Region = s.CityId != null && s.City!=null && s.City.Region!=null ?   new RegionDto
                    {
                        Id = s.City.RegionId.Value,
                        Name = s.City.Region.Name??""
                    }:new RegionDto(),
                    RegionId = s.CityId != null ? s.City.RegionId.Value : null,
                    Gender = s.Gender != null ? s.Gender.Adapt<string>() : "",
                    Nationality = s.NationalityId != null ? new NationalityDto
                    {
                        Id = s.Nationality.Id.Value,
                        Name = s.Nationality.Name,
                        IsActive = s.Nationality.IsActive,
                        IsNational = s.Nationality.IsNational
                    }:new NationalityDto(),
                    NationalityId = s.NationalityId != null ? s.NationalityId!.Value.Value : null,
                    NationalId = s.NationalId != null ? s.NationalId!.Value : "",
                    UserId = s.UserId,
                    FirstNameEn = s.FirstNameEn,
                    FatherNameEn = s.FatherNameEn,
                    FamilyNameEn = s.FamilyNameEn,
                    User = new UserIdentityDto
                    {
                        Id = s.UserId,
                        UserName = s.User.UserName,
                        Email = s.User.Email,
                        Name = s.FirstName + " " + s.FatherName + " " + s.FamilyName
                    },
                    UserProfileGuardianId = s.UserProfileGuardianId != null ? s.UserProfileGuardianId!.Value!.Value : null,
                    UserGuardianId = s.UserGuardianId,
                    UserProfileGuardian = s.UserGuardianId==null? new UserProfileGuardianDto() : s.GetGuardian().Adapt<UserProfileGuardianDto>(),
                    Mobile = s.Mobile.Value,
                    IsPublic = s.IsPublic,
                    IsActive = s.IsActive,
                    Extra = s.Extra,
                    ProfileStatus = ProfileStatus(s)
                }).ToList(),
                Containers = user.Containers.Select(c => new IdsContainerDto
                {
                    Id=c.Id,
                    IdsApplicationId = c.IdsApplicationId,
                    IdsApplication = new IdsApplicationDto
                    {
                        Id = new IdsApplicationId(c.IdsApplication.Id),
                        Logo = c.IdsApplication.Logo,
                        DisplayName = c.IdsApplication.DisplayName,
                        DisplayNames = c.IdsApplication.DisplayNames,
                        Url = c.IdsApplication.Url,
                        ClientId = c.IdsApplication.ClientId
                    },
                    Name = c.Name,
                    UserId = c.UserId,
                    ExpireDate = c.ExpireDate,
                    ExpireTime = c.ExpireTime,
                    NameAlt = c.NameAlt
                }).ToList(),
                UserIdentitySelectedContainers = user.UserIdentitySelectedContainers.Select(uc=> new UserIdentitySelectedContainerDto
                {
                    IdsApplicationId = uc.IdsApplicationId,
                    IdsContainerId = uc.IdsContainerId,
                    IdsApplication = new IdsApplicationDto {Id = new IdsApplicationId(uc.IdsApplication.Id),
                        Logo = uc.IdsApplication.Logo,
                        DisplayName = uc.IdsApplication.DisplayName,
                        DisplayNames = uc.IdsApplication.DisplayNames,
                        Url = uc.IdsApplication.Url,
                        ClientId = uc.IdsApplication.ClientId},
                    IdsContainer = uc.IdsContainer.Adapt<IdsContainerDto>()
                }).ToList(),
                UserProfileId = user.UserProfileId,
                LockoutEnabled = user.LockoutEnabled,
                AccessFailedCount = user.AccessFailedCount,
                TwoFactorEnabled = user.TwoFactorEnabled
            }).ToList();
        // The items are already paged, so CreateAsync receives the page, the total from the count
        // query and the same defaulted page and size used for Skip and Take.
        return Result.Ok(await PaginatedList<UserIdentityDto>.CreateAsync(items, count, request.Page??1, request.PageCount??10));
    }

    /// <summary>
    /// Builds the completion summary for one profile from its education, training, experience,
    /// language and programming-skill collections, its Extra key/value flags and its three English
    /// name fields.
    /// </summary>
    private ProfileStatusDto ProfileStatus(UserProfile src)
    {
        // IsCompleted needs all six sections, while CanRegister needs the same set minus the
        // certificates section. Complete is a raw score out of 10: one point each for education,
        // certificates, experience, languages and technologies, and five points when all three
        // English names are non-empty. An Extra flag counts only when its key matches exactly and
        // its value is the exact lowercase string "true".
        var profileStatus = new ProfileStatusDto
        {
            UserId = src.UserId,
            UserProfileId = src.Id.Value,
            IsCompleted = (src.UserProfileEducations.Count > 0 && (src.Extra.Any(s=>s.Key=="resume_certificates" && s.Value=="true") || src.UserProfileTrainings.Count>0) &&  (src.Extra.Any(s=>s.Key=="resume_experience" && s.Value=="true") || src.UserProfileExperiences.Count>0) && src.UserProfileLanguages.Count > 0 && (src.Extra.Any(s=>s.Key=="resume_technologies" && s.Value=="true") || src.UserProfileProgrammingSkills.Count > 0) &&
                          (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) &&
                           !string.IsNullOrEmpty(src.FamilyNameEn))),
            CanRegister = (src.UserProfileEducations.Count > 0 && (src.Extra.Any(s=>s.Key=="resume_experience" && s.Value=="true") || src.UserProfileExperiences.Count>0) && src.UserProfileLanguages.Count > 0 && (src.Extra.Any(s=>s.Key=="resume_technologies" && s.Value=="true") || src.UserProfileProgrammingSkills.Count > 0)
                                                                               && (!string.IsNullOrEmpty(src.FirstNameEn) &&
                                                                                   !string.IsNullOrEmpty(src.FatherNameEn) &&
                                                                                   !string.IsNullOrEmpty(src.FamilyNameEn))),
            Complete = (src.UserProfileEducations.Count > 0 ? 1 : 0) + (src.Extra.Any(s=>s.Key=="resume_certificates" && s.Value=="true") || src.UserProfileTrainings.Count>0 ? 1 : 0) + (src.Extra.Any(s=>s.Key=="resume_experience" && s.Value=="true") || src.UserProfileExperiences.Count>0 ? 1 : 0) +
                       (src.UserProfileLanguages.Count > 0 ? 1 : 0) + (src.Extra.Any(s=>s.Key=="resume_technologies" && s.Value=="true") || src.UserProfileProgrammingSkills.Count > 0 ? 1 : 0) +
                       ((!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) &&
                         !string.IsNullOrEmpty(src.FamilyNameEn))? 5 : 0)
        };
        // Turns the raw score into a percentage. For example, education plus languages plus the
        // English names give 1 + 1 + 5 = 7, so 7 / 10 * 100 = 70.
        profileStatus.Complete = (decimal)(profileStatus.Complete) / 10 * 100;
        
        // The six checks from here on repeat the rules inside the initializer above. A change to
        // any section rule has to be made in both places, or the percentage and flags will
        // disagree with the section lists. Each check adds its section name to exactly one of
        // CompletedSections or MissingSections.
        if (src.UserProfileEducations.Count > 0)
        {
            profileStatus.CompletedSections.Add("education");
        }
        else
        {
            profileStatus.MissingSections.Add("education");
        }
    
        // Certificates count as done when the profile has training entries or when its Extra data
        // carries resume_certificates set to "true", even if there are no trainings.
        if (src.Extra.Any(s=>s.Key=="resume_certificates" && s.Value=="true") || src.UserProfileTrainings.Count>0)
        {
            profileStatus.CompletedSections.Add("certificates");
        }
        else
        {
            profileStatus.MissingSections.Add("certificates");
        }
    
        // Experience is satisfied either by experience records or by the resume_experience flag in
        // Extra.
        if (src.Extra.Any(s=>s.Key=="resume_experience" && s.Value=="true") || src.UserProfileExperiences.Count>0)
        {
            profileStatus.CompletedSections.Add("experience");
        }
        else
        {
            profileStatus.MissingSections.Add("experience");
        }
    
        // Languages has no Extra flag alternative and needs at least one language entry.
        if (src.UserProfileLanguages.Count > 0)
        {
            profileStatus.CompletedSections.Add("languages");
        }
        else
        {
            profileStatus.MissingSections.Add("languages");
        }
    
        // Technologies is satisfied by programming-skill entries or by the resume_technologies
        // flag.
        if (src.Extra.Any(s=>s.Key=="resume_technologies" && s.Value=="true") || src.UserProfileProgrammingSkills.Count > 0)
        {
            profileStatus.CompletedSections.Add("technologies");
        }
        else
        {
            profileStatus.MissingSections.Add("technologies");
        }
    
        // Personal needs all three English name parts to be non-null and non-empty, and one empty
        // part marks the whole section missing. This is the same test that gives the five points
        // in the score, so a profile missing only this section reaches at most 50 percent.
        if (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn))
        {
            profileStatus.CompletedSections.Add("personal");
        }
        else
        {
            profileStatus.MissingSections.Add("personal");
        }

        // The returned status is used as ProfileStatus on every profile DTO built in Handle.
        return profileStatus;
    }
}
