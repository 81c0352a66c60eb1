using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Carries one work-experience entry of a profile, mapped to and from UserProfileExperience. Its
/// end date and StillWorking flag are both nullable, and its job location is given by id.
/// </summary>
public class UserProfileExperienceDto : BaseDto<UserProfileExperienceDto, UserProfileExperience>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public string Employer { get; set; }
    public string JobTitle { get; set; }
    public bool InsideKingdom { get; set; }
    public bool IsGovernance { get; set; }
    public Guid JobLocationId { get; set; }
    public DateOnly StartDate { get; set; }
    public bool? StillWorking { get; set; }
    public DateOnly? EndDate { get; set; }
    public string JobDescription { get; set; }
}
