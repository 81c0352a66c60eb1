/*
 * Carries the data for adding a technical skill with its level and years of use to a user profile,
 * answered with a Result holding a UserProfileProgrammingSkillId. The constructor copies the
 * arguments and sets Id from UserProfileProgrammingSkillId.New().
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class AddUserProfileProgrammingSkillCommand
    : ICommand<UserProfileProgrammingSkillId>, IRequest<Result<UserProfileProgrammingSkillId>>
{
    public AddUserProfileProgrammingSkillCommand(
        UserId userId,
        UserProfileId userProfileId,
        TechnicalId technicalId,
        int years,
        TechnicalLevelId technicalLevelId)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        TechnicalId = technicalId;
        // years is copied as given, and no range check happens in this command.
        Years = years;
        TechnicalLevelId = technicalLevelId;
        Id = UserProfileProgrammingSkillId.New();
    }

    /// <summary>
    /// Private setter: only the constructor fixes the Id.
    /// </summary>
    public UserProfileProgrammingSkillId Id { get; private set; }
    public UserId UserId { get; set; }

    public UserProfileId UserProfileId { get; set; }
    public TechnicalId TechnicalId { get; set; }
    public int Years { get; set; }
    public TechnicalLevelId TechnicalLevelId { get; set; }
}
