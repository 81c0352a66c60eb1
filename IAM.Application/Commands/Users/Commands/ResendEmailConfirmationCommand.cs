/*
 * Carries a single email address and expects a Result wrapping a UserId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;

public class ResendEmailConfirmationCommand(string email) : ICommand<UserId>, IRequest<Result<UserId>>
{
    public string Email { get; set; } = email;
}
