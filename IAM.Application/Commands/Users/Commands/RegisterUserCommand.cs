/*
 * Registration input made up of first name, national id as a raw string, email, phone, password
 * and birth date. Email is typed as nullable, and ReturnUrl defaults to null when it is not
 * supplied.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Users.Commands;

public class RegisterUserCommand(
    string firstName,
    string nationalId,
    string email,
    string phoneNumber,
    string password,
    DateOnly birthDate,
    string? returnUrl = null
) : ICommand<UserId>, IRequest<Result<UserId>>
{
    public string FirstName { get; set; } = firstName;
    public string NationalId { get; set; } = nationalId;
    public string? Email { get; set; } = email;
    public string PhoneNumber { get; set; } = phoneNumber;
    public string Password { get; set; } = password;
    public DateOnly BirthDate { get; set; } = birthDate;
    public string? ReturnUrl { get; set; } = returnUrl;
}
