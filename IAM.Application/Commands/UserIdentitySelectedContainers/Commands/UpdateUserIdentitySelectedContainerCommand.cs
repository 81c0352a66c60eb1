/*
 * Command object carrying a user id, an application id and a container id for updating a user's
 * selected container, declared to yield an IdsApplicationId when handled.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserIdentitySelectedContainers.Commands;

/// <summary>
/// The properties have public setters, so values set by the constructor can be replaced before the
/// command is dispatched.
/// </summary>
public class UpdateUserIdentitySelectedContainerCommand : ICommand<IdsApplicationId>
{
    public UpdateUserIdentitySelectedContainerCommand(UserId userId, IdsApplicationId idsApplicationId, IdsContainerId idsContainerId)
    {
        UserId = userId;
        IdsApplicationId = idsApplicationId;
        IdsContainerId = idsContainerId;
    }

    public UserId UserId { get; set; }

    public IdsApplicationId IdsApplicationId { get; set; }
    public IdsContainerId IdsContainerId { get; set; }
}
