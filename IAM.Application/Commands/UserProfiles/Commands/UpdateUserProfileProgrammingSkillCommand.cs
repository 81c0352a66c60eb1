/*
 * Carries the data for updating one programming-skill entry of a user profile: the technical id,
 * years of use and level.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileProgrammingSkillCommand : ICommand
{
    /// <summary>
    /// Years is stored as any int. The constructor applies no range check.
    /// </summary>
    public UpdateUserProfileProgrammingSkillCommand(UserProfileProgrammingSkillId id, UserId userId, UserProfileId userProfileId, TechnicalId technicalId, int years, TechnicalLevelId technicalLevelId)
    {
        UserProfileId = userProfileId;
        TechnicalId = technicalId;
        Years = years;
        TechnicalLevelId = technicalLevelId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Get-only, so the entry id cannot change after the command is created.
    /// </summary>
    public UserProfileProgrammingSkillId Id { get; }

    public UserId UserId { get; set; }
    
    public UserProfileId UserProfileId { get; set; }
    public TechnicalId TechnicalId { get; set; }
    public int Years { get; set; }
    public TechnicalLevelId TechnicalLevelId { get; set; }
}
