/*
 * Registers a new user when open registration is enabled. It rejects duplicate national ids and
 * emails, then creates the Identity user with an id derived from the national id. It reloads that
 * user to add a main profile and a portal container tied to the applications_portal application,
 * and then saves. UserManager comes from a per-call service scope while the unit of work is
 * injected. The profile and container steps work on the reloaded user that CreateAsync produced,
 * so they must follow it. Exceptions become a logged server-error result, and other failed steps
 * end in a localized "failed, please try again" result.
 */
using Ardalis.GuardClauses;

using BT.Logger.Abstraction;

using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Settings;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared;
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Extensions;
using IAM.Shared.ValueObjects;

using Mapster;

using MediatR;

using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System.Security.Cryptography;
using System.Text;

namespace IAM.Application.Commands.Users.CommandHandlers;
/// <summary>
/// RegisterUser
/// </summary>
public class RegisterUserCommandHandler : ICommandHandler<RegisterUserCommand, UserId>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IServiceProvider _serviceProvider;
    private UserManager<UserIdentity> _userManager = null!;
    private readonly ILoggerAdapter<RegisterUserCommandHandler> _logger;
    private readonly IOptionsMonitor<IAMSettings> _optionsIamSettings;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

    public RegisterUserCommandHandler(IUnitOfWork unitOfWork, IServiceProvider serviceProvider, ILoggerAdapter<RegisterUserCommandHandler> logger,
        IOptionsMonitor<IAMSettings> optionsIamSettings,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _serviceProvider = serviceProvider;
        _logger = logger;
        _optionsIamSettings = optionsIamSettings;

        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<UserId>> Handle(RegisterUserCommand request, CancellationToken cancellationToken)
    {
        // CurrentValue is read on each call, so a reloaded OpenRegister setting applies to later
        // requests.
        if (!_optionsIamSettings.CurrentValue.OpenRegister)
        {
            return Result.Fail<UserId>(Error.Create(ErrorCode.RegisterUserClosedRegister, "register is closed"));
        }
        using var serviceScope = _serviceProvider.CreateScope();
        _userManager = serviceScope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>();

        // Both uniqueness checks run before any write, so a duplicate national id is reported
        // ahead of a duplicate email.
        if (_unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(new NationalId(request.NationalId), true)).Any())
        {
            return Result.Fail<UserId>(Error.Exist(string.Format(_sharedLocalizer["{0}Exist"], _sharedLocalizer["NationalId"]!)));
        }
        if (_unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(new EmailAddress(request.Email), true)).Any())
        {
            return Result.Fail<UserId>(Error.Exist(string.Format(_sharedLocalizer["{0}Exist"], _sharedLocalizer["Email"]!)));
        }
        // The id is the MD5 hash of the lower-cased national id, read as a 16-byte Guid. The same
        // national id in any letter case therefore always maps to the same user id.
        // Encoding.Default is UTF-8 on .NET Core.
        string newUserId = new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes(request.NationalId.ToLower()))).ToString();
        try
        {
            // The email is stored lower-cased with an upper-cased normalized form, and both email
            // and phone are marked confirmed up front. The user name and its normalized form are
            // both the NationalId value, which ResetPasswordCommandHandler relies on to look users
            // up by name.
            UserIdentity? user = new UserIdentity
            {
                Id = newUserId,
                Email = request.Email.ToLower(),
                NormalizedEmail = request.Email.ToUpper(),
                EmailConfirmed = true,
                UserName = new NationalId(request.NationalId).Value,
                NormalizedUserName = new NationalId(request.NationalId).Value,
                PhoneNumber = request.PhoneNumber.FixMobileNumber(),
                PhoneNumberConfirmed = true
            };
            // CreateAsync hashes the password and runs Identity's validators. On failure the
            // method skips to the localized failure at the end.
            var result = await _userManager.CreateAsync(user, request.Password);

            if (result.Succeeded)
            {
                _logger.LogInformation("User created a new account with password.");

                // The user is reloaded through the unit of work by the new id, so later changes go
                // through the same unit of work that saves them. Single throws if the user is
                // missing, and the catch turns that into a server error.
                user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(new UserId(newUserId), true)).Single();

                // The profile result only decides whether a log line is written; the flow
                // continues either way.
                var rs = user.InitProfile(request.FirstName, new NationalId(request.NationalId), request.BirthDate, request.PhoneNumber.FixMobileNumber());
                if (rs.Success)
                {
                    _logger.LogInformation($"Init Main Profile for user " + user.Email! + ".");
                }
                // Single requires exactly one application with this key; none or several throws
                // and ends in a server error.
                var applicationModel = _unitOfWork.Applications.FindWithSpecificationPattern(new GetIdsApplicationsSpecification("applications_portal", true)).Single();

                // Roles are filtered to the one whose RoleId is the Guid of the MD5 hash of
                // "student", the same hashing scheme used for user ids.
                var containerIdres = user.AddContainer(applicationModel.Id, "بوابه الاكاديميه", applicationModel.IdsApplicationRoles.Where(s => s.RoleId == new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes("student"))).ToString()).ToList(), "Portal");
                user.SetSelectedContainer(containerIdres.Value, new IdsApplicationId(applicationModel.Id));
                _unitOfWork.Users.Update(user);
                // The save happens before containerIdres.Success is checked, so the user and
                // profile are persisted even when the method then returns the failure result.
                await _unitOfWork.SaveChangesAsync();

                if (containerIdres.Success)
                {
                    _logger.LogInformation($"Added Portal to User.");
                    return Result.Ok<UserId>(new UserId(newUserId));
                }

            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "RegisterUser");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
        // Reached when CreateAsync fails or when adding the container reports failure.
        return Result.Fail<UserId>(Error.Create(string.Format(_sharedLocalizer["{0}FailedPleaseTryAgain"], _sharedLocalizer["RegisterUser"]!)));

    }



}
