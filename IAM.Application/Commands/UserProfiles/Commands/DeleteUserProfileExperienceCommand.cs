/*
 * Identifies one experience entry to delete by its id, the user and the profile it belongs to.
 * Answered with a valueless Result.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileExperienceCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileExperienceCommand(
        UserProfileExperienceId id, 
        UserId userId,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        UserId = userId;
        Id = id;
    }

    /// <summary>
    /// Only Id is fixed after construction. UserId and UserProfileId remain publicly settable.
    /// </summary>
    public UserProfileExperienceId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
}
