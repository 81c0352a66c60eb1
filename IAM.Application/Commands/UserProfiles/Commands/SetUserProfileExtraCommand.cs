/*
 * Carries one key and value pair to set on a user's profile, answered with a Result holding the
 * UserProfileId. Key and value are stored as given, with no check here for empty text.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class SetUserProfileExtraCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    public SetUserProfileExtraCommand(UserId userId,UserProfileId userProfileId,string key, string value)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        Key = key;
        Value = value;
    }

    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
    public string Key { get; set; }
    public string Value { get; set; }
}
