/*
 * Identifies one guardian to delete by its id, the user and the owning profile. Answered with a
 * valueless Result.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileGuardianCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileGuardianCommand(
        UserProfileGuardianId id,
        UserId userId,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Id has a private setter, while UserId and UserProfileId can still be reassigned.
    /// </summary>
    public UserProfileGuardianId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
}
