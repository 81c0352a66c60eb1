/*
 * Identifies one profile language to delete by its id, the user and the owning profile. Answered
 * with a valueless Result.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class DeleteUserProfileLanguageCommand : ICommand, IRequest<Result>
{
    public DeleteUserProfileLanguageCommand(
        UserProfileLanguageId  id,
        UserId userId ,
        UserProfileId userProfileId)
    {
        UserProfileId = userProfileId;
        UserId = userId;
        Id = id;
    }

    /// <summary>
    /// Id can only be set by the constructor, while the other two ids stay publicly settable.
    /// </summary>
    public UserProfileLanguageId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
}
