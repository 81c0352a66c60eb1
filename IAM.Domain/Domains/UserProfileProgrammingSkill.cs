using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

/// <summary>
/// Records that a user profile uses a technology, for a number of years and at a given level. The
/// id and owning profile are set at construction, while the other fields keep public setters for
/// later edits.
/// </summary>
public class UserProfileProgrammingSkill : IBaseEntity
{
    public UserProfileProgrammingSkill(UserProfileId userProfileId, TechnicalId technicalId, int years, TechnicalLevelId technicalLevelId)
    {
        UserProfileId = userProfileId;
        TechnicalId = technicalId;
        Years = years;
        TechnicalLevelId = technicalLevelId;
        // The id is generated in code at construction, so it exists before the row is saved.
        Id = UserProfileProgrammingSkillId.New();
    }

    public UserProfileProgrammingSkillId Id { get; private set; }
    public UserProfileId UserProfileId { get; private set; }
    public UserProfile? UserProfile { get; private set; }
    public TechnicalId TechnicalId { get; set; }
    public Technical? Technical { get; set; }
    public int Years { get; set; }
    public TechnicalLevelId TechnicalLevelId { get; set; }
    public TechnicalLevel? TechnicalLevel { get; set; }
}
