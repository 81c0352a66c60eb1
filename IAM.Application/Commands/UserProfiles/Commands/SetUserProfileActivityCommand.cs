/*
 * Names a user and one of their profiles for an activity change. It carries no target value, only
 * the two ids, and is answered with a Result holding a UserProfileId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class SetUserProfileActivityCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    public SetUserProfileActivityCommand(UserId userId, UserProfileId id)
    {
        UserId = userId;
        Id = id;
    }
    public UserProfileId Id { get; set; }
    public UserId UserId { get; set; }
}
