/*
 * Completes a password reset by finding the user by national id, which is their Identity user
 * name. It decodes the Base64Url token produced for the forgot-password email and asks UserManager
 * to validate that token and set the new password. UserManager comes from a per-call service
 * scope. An unknown national id, a rejected token or password, and an exception each map to a
 * different failure result.
 */
using System.Security.Claims;

using Ardalis.GuardClauses;
using BT.Logger.Abstraction;
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Extensions;
using IAM.Shared.ValueObjects;

using Mapster;

using MediatR;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;

namespace IAM.Application.Commands.Users.CommandHandlers;
/// <summary>
/// ResetPassword
/// </summary>
public class ResetPasswordCommandHandler : ICommandHandler<ResetPasswordCommand, UserId>
{
    private readonly IServiceProvider _serviceProvider;
    private UserManager<UserIdentity> _userManager = null!;
    private readonly ILoggerAdapter<ResetPasswordCommandHandler> _logger;

    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

    public ResetPasswordCommandHandler(IServiceProvider serviceProvider, ILoggerAdapter<ResetPasswordCommandHandler> logger,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;

        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result<UserId>> Handle(ResetPasswordCommand request, CancellationToken cancellationToken)
    {
        using var serviceScope = _serviceProvider.CreateScope();
        _userManager = serviceScope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>();
        try
        {
            // Registration stores the NationalId value as the user name, which lets this lookup
            // work; FindByNameAsync matches on the normalized name.
            UserIdentity? user = await _userManager.FindByNameAsync(request.NationalId.Value);
            if (user == null)
            {
                return Result.Fail<UserId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["NationalId"]!)));
            }
            var userId = await _userManager.GetUserIdAsync(user);
            // Reverses the forgot-password encoding, turning the Base64Url bytes back into the
            // original UTF-8 token string. A malformed code throws a FormatException, which the
            // catch turns into a server error.
            var code = Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(request.Code));
            // Fails when the token is invalid, expired or issued before a security stamp change,
            // or when the new password breaks the configured password rules.
            var result = await _userManager.ResetPasswordAsync(user, code, request.Password);
            if (!result.Succeeded)
            {

                return Result.Fail<UserId>(Error.Create(string.Format(_sharedLocalizer["{0}FailedPleaseTryAgain"], _sharedLocalizer["ResetPassword"]!)));
            }
            // Returns the id read before the reset.
            return Result.Ok<UserId>(new UserId(userId));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "ResetPassword");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
