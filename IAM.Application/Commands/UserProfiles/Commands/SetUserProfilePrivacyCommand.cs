/*
 * Carries the public or private flag for one profile of a user, answered with a Result holding the
 * UserProfileId. IsPublic is set only through this command, since the update command does not
 * include it.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class SetUserProfilePrivacyCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    public SetUserProfilePrivacyCommand(UserId userId, UserProfileId userProfileId, bool isPublic)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        IsPublic= isPublic;
    }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
    public bool IsPublic { get; set; }
}
