/*
 * Carries the id of the user whose lockout the activation handler clears.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;


public class ActivateUserCommand(UserId id) : ICommand, IRequest<Result>
{
    public UserId UserId { get; set; } = id;
}
