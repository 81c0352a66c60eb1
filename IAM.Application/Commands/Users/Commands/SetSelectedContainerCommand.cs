/*
 * Names a user together with a container id and an application id. The two ids are get-only and
 * fixed at construction, while UserId stays settable.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;

public class SetSelectedContainerCommand(UserId id, IdsContainerId idsContainerId, IdsApplicationId idsApplicationId)
    : ICommand, IRequest<Result>
{
    public UserId UserId { get; set; } = id;
    public IdsContainerId IdsContainerId { get; } = idsContainerId;
    public IdsApplicationId IdsApplicationId { get; } = idsApplicationId;
}
