/*
 * Input for updating a user's name, email, contact and roles. It is the only command here whose
 * constructor passes the user id through IAMGuard.ValidId before storing it.
 */
using Ardalis.GuardClauses;
using IAM.Domain.Helpers;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;


public class UpdateUserCommand : ICommand<UserId>, IRequest<Result<UserId>>
{
    public UpdateUserCommand(UserId id, string name, string email, string contact, string[] roles)
    {
        UserId = IAMGuard.ValidId(Guard.Against, id, nameof(UserId));
        Name = name;
        Email = email;
        Contact = contact;
        Roles = roles;
    }

    public UserId UserId { get; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string Contact { get; set; }
    public string[] Roles { get; set; }
    /// <summary>
    /// The constructor does not set this, so it stays Guid.Empty until it is assigned.
    /// </summary>
    public Guid Company { get; set; }
}
