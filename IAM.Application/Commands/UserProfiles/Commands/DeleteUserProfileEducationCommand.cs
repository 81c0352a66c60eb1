/*
 * Identifies one education entry to delete by its id, the user and the profile it belongs to.
 * Answered with a Result that carries no value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileEducationCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileEducationCommand(
        UserProfileEducationId id,
        UserId userId,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Id and UserProfileId have private setters, so only the constructor sets them. UserId stays
    /// publicly settable.
    /// </summary>
    public UserProfileEducationId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; private set; }
}
