/*
 * Builds a profile-completeness summary from a UserProfile through a custom after-mapping step.
 * The step checks seven sections (education, certificates, experience, languages, technologies,
 * projects and personal names), then sets two flags, a weighted percentage, and lists naming which
 * sections count as done or missing. Each optional section counts as satisfied either by having at
 * least one record or by an Extra entry whose key names it and whose value is "false".
 */
using System.Linq;
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Models;
using Mapster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IAM.Application.Dto;

public class ProfileStatusDto : BaseDto<ProfileStatusDto, UserProfile>
{
    public string UserId { get; set; }
    public Guid UserProfileId { get; set; }
    public bool IsCompleted { get; set; }
    public bool CanRegister { get; set; }
    /// <summary>
    /// Weighted percentage from 0 to 100 set by the mapping below.
    /// </summary>
    public decimal Complete { get; set; }

    /// <summary>
    /// Both lists start empty and the mapping appends each of the seven section names to exactly
    /// one of them.
    /// </summary>
    public List<string> CompletedSections { get; set; } = new List<string>();
    public List<string> MissingSections { get; set; } = new List<string>();

    /// <summary>
    /// Registers an AfterMapping callback on the inverse mapping, where src is the UserProfile and
    /// dist is this DTO, so the computed fields are filled after the ordinary mapping has run.
    /// </summary>
    protected override void AddCustomMappings()
    {
        SetCustomMappingsInverse()
            .AfterMapping(
                (src, dist) =>
                {
                    dist.UserId = src.UserId;
                    // Unwraps the profile's typed id into the plain Guid field.
                    dist.UserProfileId = src.Id.Value;
                    // True only when every section passes: education and languages need at least
                    // one record, certificates, experience, technologies and projects pass on
                    // records or their "false" Extra flag, and the English first, father and
                    // family names must all be non-empty.
                    dist.IsCompleted = src.UserProfileEducations.Count > 0 && (src.Extra.Any(s => s.Key == "resume_certificates" && s.Value == "false") || src.UserProfileTrainings.Count > 0)
&& (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "false") || src.UserProfileExperiences.Count > 0)
&& src.UserProfileLanguages.Count > 0
&& (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "false") || src.UserProfileProgrammingSkills.Count > 0)
&& (src.Extra.Any(s => s.Key == "resume_projects" && s.Value == "false") || src.UserProfileProjects.Count > 0)
&& (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn)); ;
                    // Same test as IsCompleted but without the certificates and projects checks,
                    // so a profile can qualify to register while IsCompleted is still false.
                    dist.CanRegister =
                        src.UserProfileEducations.Count > 0
                        && (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "false") || src.UserProfileExperiences.Count > 0)
                        && src.UserProfileLanguages.Count > 0
                        && (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "false") || src.UserProfileProgrammingSkills.Count > 0)
                        && (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn));

                    // Six sections weigh 1 each and the three English names together weigh 4, out
                    // of 10; for example education, languages and full names give (1+1+4)/10*100 =
                    // 60, and names alone give 40.
                    dist.Complete = ((
                                    (src.UserProfileEducations.Count > 0 ? 1 : 0) +
                                    (src.Extra.Any(s => s.Key == "resume_certificates" && s.Value == "false") || src.UserProfileTrainings.Count > 0 ? 1 : 0) +
                                    (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "false") || src.UserProfileExperiences.Count > 0 ? 1 : 0) +
                                    (src.UserProfileLanguages.Count > 0 ? 1 : 0) +
                                    (src.Extra.Any(s => s.Key == "resume_technologies" && s.Value == "false") || src.UserProfileProgrammingSkills.Count > 0 ? 1 : 0) +
                                    (src.Extra.Any(s => s.Key == "resume_projects" && s.Value == "false") || src.UserProfileProjects.Count > 0 ? 1 : 0) +
                                    (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn) ? 4 : 0)
                                ) / 10m) * 100m;

                    // The seven checks below repeat the section tests above, in a fixed order, to
                    // fill CompletedSections and MissingSections.
                    if (src.UserProfileEducations.Count > 0)
                        dist.CompletedSections.Add("education");
                    else
                        dist.MissingSections.Add("education");

                    if (src.Extra.Any(s=>s.Key== "resume_certificates" && s.Value=="false") || src.UserProfileTrainings.Count > 0)
                        dist.CompletedSections.Add("certificates");
                    else
                        dist.MissingSections.Add("certificates");

                    if (src.Extra.Any(s => s.Key == "resume_experience" && s.Value == "false") || src.UserProfileExperiences.Count > 0)
                        dist.CompletedSections.Add("experience");
                    else
                        dist.MissingSections.Add("experience");

                    if (src.UserProfileLanguages.Count > 0)
                        dist.CompletedSections.Add("languages");
                    else
                        dist.MissingSections.Add("languages");

                    if (src.Extra.Any(s=>s.Key== "resume_technologies" && s.Value=="false") || src.UserProfileProgrammingSkills.Count > 0)
                        dist.CompletedSections.Add("technologies");
                    else
                        dist.MissingSections.Add("technologies");

                    if (src.Extra.Any(s => s.Key == "resume_projects" && s.Value == "false") || src.UserProfileProjects.Count > 0)
                        dist.CompletedSections.Add("projects");
                    else
                        dist.MissingSections.Add("projects");

                    // The personal section needs all three English name parts; one empty part
                    // sends it to MissingSections.
                    if (!string.IsNullOrEmpty(src.FirstNameEn) && !string.IsNullOrEmpty(src.FatherNameEn) && !string.IsNullOrEmpty(src.FamilyNameEn))
                        dist.CompletedSections.Add("personal");
                    else
                        dist.MissingSections.Add("personal");
                });
    }

}
