/*
 * Creates a user account from a create command. The id comes from the email, and the password is
 * hashed. The user row is added first, then one row for each role and four starting claims, all
 * under that same id. A single save follows. Any failure is logged and returned as a ServerError
 * result.
 */
using System.Security.Cryptography;
using System.Text;
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Localization;
using MediatR;
using BT.Logger.Abstraction;

namespace IAM.Application.Commands.Users.CommandHandlers;

public class CreateUserCommandHandler : ICommandHandler<CreateUserCommand, UserId>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<CreateUserCommandHandler> _logger;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

    public CreateUserCommandHandler(IUnitOfWork unitOfWork, ILoggerAdapter<CreateUserCommandHandler> logger,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _logger = logger;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<UserId>> Handle(CreateUserCommand request,
       CancellationToken cancellationToken)
    {
        try
        {
            // The MD5 hash is 16 bytes, exactly the size of a Guid. Hashing the lowercased email
            // means the same address in any letter case always maps to the same id string.
            var id = new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes(request.Email.ToLower()))).ToString();

            PasswordHasher<UserIdentity> passwordHasher = new();

            // User name and email are stored lowercased, and their normalized forms are stored
            // upper-cased.
            var userIdentity = new UserIdentity
            {
                Id = id,
                UserName = request.Email.ToLower(),
                Email = request.Email.ToLower(),
                LockoutEnabled = false,
                PhoneNumber = request.PhoneNumber.FixMobileNumber(),
                EmailConfirmed = false,
                NormalizedEmail = request.Email.ToUpper(),
                NormalizedUserName = request.Email.ToUpper(),
                PhoneNumberConfirmed = false,
                SecurityStamp = Guid.NewGuid().ToString()
            };

            // The hash is set after the user is built because HashPassword takes the user instance
            // as an argument.
            userIdentity.PasswordHash = passwordHasher.HashPassword(userIdentity, request.Password);

            // The user is added before the role and claim rows, all of which carry its id.
            await _unitOfWork.Users.CreateAsync(userIdentity, CancellationToken.None);

            // Each role string becomes one user-role row, so an empty array adds none.
            foreach (var s in request.Roles)
            {
                await _unitOfWork.UserRoles.CreateAsync(new UserIdentityUserRole()
                {
                    UserId = id,
                    RoleId = s
                }, CancellationToken.None);
            }

            // Both confirmation claims start as bool.ToString() of false, which is the text
            // "False".
            await _unitOfWork.UserClaims.CreateAsync(new UserIdentityUserClaim()
            {
                UserId = id,
                ClaimType = "EmailConfirmed",
                ClaimValue = false.ToString()
            }, CancellationToken.None);
            await _unitOfWork.UserClaims.CreateAsync(new UserIdentityUserClaim()
            {
                UserId = id,
                ClaimType = "MobileConfirmed",
                ClaimValue = false.ToString()
            }, CancellationToken.None);
            // LastLogin starts as the default DateTimeOffset, formatted as text in the current
            // culture.
            await _unitOfWork.UserClaims.CreateAsync(new UserIdentityUserClaim()
            {
                UserId = id,
                ClaimType = "LastLogin",
                ClaimValue = default(DateTimeOffset).ToString()
            }, CancellationToken.None);
            // The request's Name is stored under the standard surname claim type.
            await _unitOfWork.UserClaims.CreateAsync(new UserIdentityUserClaim()
            {
                UserId = id,
                ClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname",
                ClaimValue = request.Name
            }, CancellationToken.None);

            // One SaveChangesAsync runs after all the creates, so the user, roles and claims are
            // saved in a single call.
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok(new UserId(id));
        }
        catch (Exception ex)
        {
            // Exceptions are logged and returned as a ServerError result instead of being thrown.
            _logger.LogError(ex, "CreateUser");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
