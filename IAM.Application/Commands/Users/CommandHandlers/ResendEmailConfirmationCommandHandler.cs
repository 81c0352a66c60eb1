/*
 * Resends an email-confirmation link to a user found by email address whose email is not yet
 * confirmed. It asks ASP.NET Core Identity for a confirmation token and Base64Url-encodes it. It
 * then builds an absolute link to the Identity area's ConfirmEmail page carrying the user id and
 * token, and sends it through the notification service with a fixed template. UserManager, the
 * email API and the HTTP context accessor are resolved per call from a service scope disposed when
 * Handle returns. Unknown users and already-confirmed emails get distinct failures, and an
 * exception is logged and returned as a server error.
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

using NotificationService.Abstraction;

using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;

namespace IAM.Application.Commands.Users.CommandHandlers;
/// <summary>
/// ResendEmailConfirmation
/// </summary>
public class ResendEmailConfirmationCommandHandler : ICommandHandler<ResendEmailConfirmationCommand, UserId>
{
    private readonly IServiceProvider _serviceProvider;
    private UserManager<UserIdentity> _userManager = null!;
    private readonly ILoggerAdapter<ResendEmailConfirmationCommandHandler> _logger;

    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly LinkGenerator _generator;
    private IEmailNotificationsApi _notificationsApi = null!;
    private IHttpContextAccessor _httpContextAccessor = null!;

    public ResendEmailConfirmationCommandHandler(IServiceProvider serviceProvider, ILoggerAdapter<ResendEmailConfirmationCommandHandler> logger,
        IStringLocalizer<SharedResource> sharedLocalizer,
        LinkGenerator generator)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;

        _sharedLocalizer = sharedLocalizer;
        _generator = generator;
    }

    public async Task<Result<UserId>> Handle(ResendEmailConfirmationCommand request, CancellationToken cancellationToken)
    {
        using var serviceScope = _serviceProvider.CreateScope();
        _userManager = serviceScope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>();
        _notificationsApi = serviceScope.ServiceProvider.GetRequiredService<IEmailNotificationsApi>();
        _httpContextAccessor = serviceScope.ServiceProvider.GetRequiredService<IHttpContextAccessor>();
        try
        {
            // FindByEmailAsync looks the user up by the normalized form of the given email, so
            // differences in letter case still match.
            UserIdentity? user = await _userManager.FindByEmailAsync(request.Email);
            if (user == null)
            {
                return Result.Fail<UserId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["Email"]!)));

            }
            // An already confirmed email yields an Already error rather than a new link.
            if (user != null && user.EmailConfirmed)
            {
                return Result.Fail<UserId>(Error.Already(_sharedLocalizer["AlreadyEmail"]));
            }
            if (user != null)
            {
                var userId = await _userManager.GetUserIdAsync(user);
                // The raw token is turned into URL-safe Base64 bytes, as in the password-reset
                // flow, so it survives unchanged as a query value.
                var code = await _userManager.GenerateEmailConfirmationTokenAsync(user);
                code = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(code));

                // With no current HTTP request no link can be built, and the method ends in the
                // UserId not-found failure below.
                if (_httpContextAccessor.HttpContext != null)
                {
                    var callbackUrl = _generator.GetUriByPage(
                        _httpContextAccessor.HttpContext,
                        "/Account/ConfirmEmail",
                        null, new
                        {
                            area = "Identity",
                            userId = userId,
                            code = code
                        },
                        _httpContextAccessor.HttpContext.Request.Scheme);

                    if (callbackUrl != null)
                    {
                        // The message has one recipient, a fixed template id and a new message id
                        // for each send. The HTML-encoded link replaces the $$code$$ placeholder.
                        var res = await _notificationsApi.AddNotificationByEmails(new CreateEmailNotificationByEmailsCommand(new List<string> { user.Email }, Guid.Parse("3f6d2b9a-51c4-4e0b-8a7e-c2d94e1f0b57"), Guid.NewGuid(), null, null, new Dictionary<string, string>() { { "$$code$$", HtmlEncoder.Default.Encode(callbackUrl) } }));
                        if (res.Success)
                        {
                            return Result.Ok<UserId>(new UserId(userId));
                        }
                    }
                }
            }
            // Also reached when the link is null or the send fails, so those cases report a
            // missing user id rather than a send error.
            return Result.Fail<UserId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"]!)));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "ResendEmailConfirmation");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
