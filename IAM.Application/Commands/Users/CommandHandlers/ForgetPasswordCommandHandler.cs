/*
 * Handles a forgotten-password request for a user found by national id. It loads the user with
 * profiles and takes the first name from the selected profile. It then asks ASP.NET Core Identity
 * for a password reset token and emails a reset-page link carrying that token through the
 * notification service. UserManager, the email API and the HTTP context accessor are resolved on
 * each call from a fresh service scope and kept in fields for the length of Handle. Any exception
 * is logged and turned into a server-error result, so callers always receive a Result.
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
/// ForgetPassword
/// </summary>
public class ForgetPasswordCommandHandler : ICommandHandler<ForgetPasswordCommand, UserId>
{
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Assigned at the start of each Handle from the per-call scope, as are the notification API
    /// and HTTP context accessor fields; the null! initializers only satisfy the nullable checks
    /// until then.
    /// </summary>
    private UserManager<UserIdentity> _userManager = null!;
    private readonly ILoggerAdapter<ForgetPasswordCommandHandler> _logger;

    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly LinkGenerator _generator;

    private readonly IUnitOfWork _unitOfWork;
    private IEmailNotificationsApi _notificationsApi = null!;
    private IHttpContextAccessor _httpContextAccessor = null!;

    public ForgetPasswordCommandHandler(IServiceProvider serviceProvider, ILoggerAdapter<ForgetPasswordCommandHandler> logger,
        IStringLocalizer<SharedResource> sharedLocalizer,
        LinkGenerator generator, IUnitOfWork unitOfWork)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;

        _sharedLocalizer = sharedLocalizer;
        _generator = generator;
        _unitOfWork = unitOfWork;
    }

    public async Task<Result<UserId>> Handle(ForgetPasswordCommand request, CancellationToken cancellationToken)
    {
        // The scope is disposed when Handle returns, so the services resolved from it are only
        // valid inside this call.
        using var serviceScope = _serviceProvider.CreateScope();
        _userManager = serviceScope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>();
        _notificationsApi = serviceScope.ServiceProvider.GetRequiredService<IEmailNotificationsApi>();
        _httpContextAccessor = serviceScope.ServiceProvider.GetRequiredService<IHttpContextAccessor>();
        try
        {
            // FirstOrDefault yields null when no user matches the national id; the next check
            // handles that case despite the null-forgiving operator.
            var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(new NationalId(request.NationalId.Value), true)).FirstOrDefault()!;

            if (user == null)
                return Result.Fail<UserId>(Error.NotFound(request.NationalId.Value));
            // The first name comes from the profile whose Id equals the user's UserProfileId. A
            // missing profile or an empty name is reported as not found, because the email fills a
            // first-name placeholder with it.
            var firstName = user.UserProfiles.FirstOrDefault(s => s.Id == user.UserProfileId)?.FirstName;

            if (string.IsNullOrEmpty(firstName))
                return Result.Fail<UserId>(Error.NotFound(request.NationalId.Value));

            var code = await _userManager.GeneratePasswordResetTokenAsync(user);
            // Identity tokens can contain characters such as '+' and '/', so the token's UTF-8
            // bytes are Base64Url-encoded to travel unchanged in a query string.
            // ResetPasswordCommandHandler decodes them the same way before validating.
            code = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(code));


            // Without a current HTTP request there is no scheme or host to build an absolute link
            // from, so the flow falls through to the fixed failure message.
            if (_httpContextAccessor.HttpContext != null)
            {
                // Builds an absolute URL to the Identity area's ResetPassword page, with the
                // encoded token as the code route value.
                var callbackUrl = _generator.GetUriByPage(
                    _httpContextAccessor.HttpContext,
                    "/Account/ResetPassword",
                    null, new
                    {
                        area = "Identity",
                        code = code
                    },
                    _httpContextAccessor.HttpContext.Request.Scheme);

                if (callbackUrl != null)
                {
                    // The link is HTML-encoded because it is substituted into an email body.
                    callbackUrl = HtmlEncoder.Default.Encode(callbackUrl);
                    List<string> emails = new List<string>();
                    emails.Add(user.Email);
                    // A fixed notification template id; the message id is new for each send.
                    var id = Guid.Parse("ac1cbc73-d807-4f51-99cb-41f2678e3ac9");
                    var messageid = Guid.NewGuid();
                    // The keys are template placeholders, replaced with the encoded link and the
                    // user's first name.
                    Dictionary<string, string> VrKeyValues = new Dictionary<string, string>() { { "{{CALLBACK_URL}}", callbackUrl }, { "{{FIRST_NAME}}", firstName } };
                    var emailMessage = new CreateEmailNotificationByEmailsCommand(emails, id, messageid, null, null, VrKeyValues);
                    var result = await _notificationsApi.AddNotificationByEmails(emailMessage);
                    // Only a successful send yields the user's id. A failed send or a null link
                    // reaches the failure return below.
                    if (result.Success)
                    {
                        return Result.Ok<UserId>(new UserId(user.Id));
                    }
                }
            }
            // A fixed, non-localized message returned for every path that did not send the email.
            return Result.Fail<UserId>(Error.Create("حدث خطأ الرجاء المحاولة مرة أخرى"));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "ForgetPassword");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
