/*
 * Input for creating a user. The email sets the id and user name, Name becomes the surname claim,
 * and each string in Roles becomes a role row.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;

public class CreateUserCommand(
    string name,
    string email,
    string phoneNumber,
    string password,
    string[] roles
) : ICommand<UserId>, IRequest<Result<UserId>>
{
    public string Name { get; set; } = name;
    public string Email { get; set; } = email;
    public string PhoneNumber { get; set; } = phoneNumber;
    public string Password { get; set; } = password;
    public string[] Roles { get; set; } = roles;
}
