/*
 * Identifies one training entry to delete by its id, the user and the owning profile. Answered
 * with a valueless Result.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileTrainingCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileTrainingCommand(
        UserProfileTrainingId id,
        UserId userId,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Id has a private setter, while UserId and UserProfileId remain publicly settable.
    /// </summary>
    public UserProfileTrainingId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
}
