using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Records one programming skill of a profile, with its technical id, years of use and level,
/// mapped to and from UserProfileProgrammingSkill.
/// </summary>
public class UserProfileProgrammingSkillDto : BaseDto<UserProfileProgrammingSkillDto, UserProfileProgrammingSkill>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public Guid TechnicalId { get; set; }
    public int Years { get; set; }
    public Guid TechnicalLevelId { get; set; }
}
