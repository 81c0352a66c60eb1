/*
 * Identifies one project entry to delete by its id, the user and the owning profile. Answered with
 * a valueless Result.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileProjectCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileProjectCommand(
        UserProfileProjectId id,
        UserId userId,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Id is fixed by the constructor, while the user and profile ids can be reassigned.
    /// </summary>
    public UserProfileProjectId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
}
