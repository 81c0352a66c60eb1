/*
 * Returns one page of completeness statuses for the user profiles that match the request's
 * specification, without the rest of the profile data. It counts all matches, loads the requested
 * page, and builds a ProfileStatusDto for each profile in memory, using the same rules as
 * ProfileStatus in GetUserProfileQueryHandler written out again inline. The page, the total count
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
using System.Linq;

namespace IAM.Infrastructure.Persistence.Queries;

public class GetUserProfileStatusQueryHandler : IQueryHandler<GetUserProfileStatusQuery, PaginatedList<ProfileStatusDto>>
{
    private readonly IUnitOfWork _unitOfWork;

    public GetUserProfileStatusQueryHandler(IUnitOfWork unitOfWork)
    {
        _unitOfWork = unitOfWork;
    }

    public async Task<Result<PaginatedList<ProfileStatusDto>>> Handle(GetUserProfileStatusQuery request, CancellationToken cancellationToken)
    {
        // Gives the total number of matches across all pages, taken from a separate evaluation of
        // the same specification.
        var totalItems = _unitOfWork.UserProfiles.FindWithSpecificationPattern(request.Specification).Count();
        // The defaults are page 1 and 10 per page, so Page 2 with no PageCount skips 10 and takes
        // 10. ToList materializes the page, so the status lambda runs on loaded profiles and their
        // child collections.
        var source = _unitOfWork.UserProfiles.FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take((request.PageCount ?? 10))
            .ToList()
            .Select(src =>
            {
                // Uses the same scoring as the other handler: IsCompleted needs all six sections
                // and CanRegister all but certificates. Complete is (1 point for each list section
                // + 5 for the three English names) / 10 * 100, so a profile with only its English
                // names set scores 50.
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
                // Each section lands in exactly one of the two lists; these tests must stay in
                // step with the flags above and with GetUserProfileQueryHandler.ProfileStatus.
                if (src.UserProfileEducations.Count > 0)
                    result.CompletedSections.Add("education");
                else
                    result.MissingSections.Add("education");

                // An Extra entry resume_certificates with the value "true" marks certificates as
                // done even when there are no trainings; any other value, such as "True", does
                // not.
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

                if (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn))
                    result.CompletedSections.Add("personal");
                else
                    result.MissingSections.Add("personal");

                return result;
            }).ToList();

        // totalItems is the unpaged count, paired with the same page defaults that the Skip and
        // Take used.
        return Result.Ok(await PaginatedList<ProfileStatusDto>.CreateAsync(source, totalItems, request.Page ?? 1, request.PageCount ?? 10));
    }
}
