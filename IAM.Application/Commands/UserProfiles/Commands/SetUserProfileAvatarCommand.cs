/*
 * Carries a new avatar string for one profile of a user, answered with a Result holding the
 * UserProfileId. The constructor copies the three arguments unchanged.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class SetUserProfileAvatarCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    public SetUserProfileAvatarCommand(UserId userId, UserProfileId userProfileId, string avatar)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        Avatar = avatar;

    }
    public UserId UserId { set; get; }
    public UserProfileId UserProfileId { get; set; }
    public string Avatar { get; set; }
}
