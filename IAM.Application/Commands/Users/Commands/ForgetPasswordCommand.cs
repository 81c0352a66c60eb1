/*
 * Carries only a NationalId value object and expects a Result wrapping a UserId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.ValueObjects;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;

public class ForgetPasswordCommand(NationalId nationalId) : ICommand<UserId>, IRequest<Result<UserId>>
{
    public NationalId NationalId { get; set; } = nationalId;
}
