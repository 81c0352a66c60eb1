/*
 * Carries a NationalId value object, a code and a new password, and expects a Result wrapping a
 * UserId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.ValueObjects;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;


public class ResetPasswordCommand(NationalId nationalId, string code, string password) : ICommand<UserId>, IRequest<Result<UserId>>
{
    public NationalId NationalId { get; set; } = nationalId;
    public string Code { get; set; } = code;
    public string Password { get; set; } = password;
}
