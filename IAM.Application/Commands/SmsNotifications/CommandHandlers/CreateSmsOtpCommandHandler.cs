/*
 * Issues a one-time SMS code for a mobile number and records it as a pending SmsNotification under
 * a new batch id, which is returned. Sends per normalized number are rate-limited by a counter in
 * the shared in-memory cache. The code and the raised counter are cached only after the
 * notification is saved. The verify handler reads those same cache keys, so the key formats and
 * the 60-minute lifetimes must stay in step with it.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Application.Settings;
using IAM.Domain.Common;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Helpers;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Models;

namespace IAM.Application.Commands.SmsNotifications.CommandHandlers
{
    public class CreateSmsOtpCommandHandler :
    ICommandHandler<CreateSmsOtpCommand>
    {
        readonly ITemplateResolver _templateResolver;
        private readonly IOptionsMonitor<IAMSettings> _iamSettings;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly MyMemoryCache _myCache;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public CreateSmsOtpCommandHandler(IUnitOfWork unitOfWork, ITemplateResolver templateResolver, IOptionsMonitor<IAMSettings> iamSettings, IHttpContextAccessor httpContextAccessor, MyMemoryCache myCache, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _templateResolver = templateResolver;
            _iamSettings = iamSettings;
            _httpContextAccessor = httpContextAccessor;
            _myCache = myCache;
            _sharedLocalizer = sharedLocalizer;
        }
        public async Task<Result> Handle( CreateSmsOtpCommand request, CancellationToken cancellationToken)
        {
            // Anonymous callers get an empty user id, which is later wrapped in a UserId.
            var userId = _httpContextAccessor?.HttpContext?.User.Identity?.IsAuthenticated == true
                ? _httpContextAccessor?.HttpContext?.User.GetUserId()
                : "";

            // The counter key is built from FixMobileNumber, so different spellings of one number
            // share the same limit.
            _myCache.Cache.TryGetValue("SmsOtp_" + request.Mobile.FixMobileNumber() + "_Counter", out int? counter);
            if (counter == null)
                _myCache.Cache.Set("SmsOtp_" + request.Mobile.FixMobileNumber() + "_Counter", 0, TimeSpan.FromMinutes(60));
            counter ??= 0;

            // The counter only grows after a successful save, so three saved codes block a fourth
            // request until the entry expires.
            if (counter >= 3)
                return Result.Fail(Error.Create(_sharedLocalizer["TooManyRequest"]));

            var batchId = Guid.NewGuid();

            // The template id comes from the current settings on each call, so a setting changed
            // at runtime takes effect without a restart; a missing or non-Guid value fails before
            // any database access.
            if (!Guid.TryParse(_iamSettings.CurrentValue.SmsOtpTemplate?.ToString(), out var templateId))
                return Result.Fail(Error.Create(_sharedLocalizer["InvalidTemplate"]));

            var template = await _unitOfWork.SmsTemplates.GetByIdAsync(new SmsTemplateId(templateId));
            var sharedArgs = _templateResolver.GetShared().Value;
            var otp = RandomOtpGenerator.Generate();

            // Distinct drops only pairs that match in both key and value, so if the shared
            // arguments already held "$$code$$" with another value, ToDictionary would throw on
            // the duplicate key.
            var allMessageArgs = sharedArgs.ToList()
                .Concat(new Dictionary<string, string> { { "$$code$$", otp } }.ToList())
                .Distinct()
                .ToDictionary(s => s.Key, d => d.Value);

            // This fails only when the template declares arguments and none of them is present;
            // for example, declared args {"$$code$$", "$$name$$"} pass because "$$code$$" is
            // always supplied.
            if (template != null && template.SmsMessageArgs.Count != 0 && !template.SmsMessageArgs.Any(s => allMessageArgs.Any(d => d.Key == s)))
                return Result.Fail<Guid>(Error.Invalid("MessageArgs"));

            // Templates without arguments are sent as their raw text, and a missing template
            // yields a successful null message.
            var message = template != null && template.SmsMessageArgs.Count > 0
                ? template.ProcessMessage(allMessageArgs)
                : Result.Ok<string>(template?.SmsMessage);

            if (message.Failure)
                return Result.Fail<Guid>(Error.Invalid("SmsMessage"));

            var notification = SmsNotification.Create(request.Mobile.FixMobileNumber(), message.Value, batchId, null, new UserId(userId));
            if (notification.Failure)
                return Result.Fail<Guid>(notification.Error);

            await _unitOfWork.SmsNotifications.CreateAsync(notification.Value, cancellationToken);
            try
            {
                await _unitOfWork.SaveChangesAsync(cancellationToken);
                // Set restarts the 60-minute window, so each successful send extends the
                // rate-limit period from that moment; a save failure leaves both cache entries
                // untouched.
                _myCache.Cache.Set("SmsOtp_" + request.Mobile.FixMobileNumber() + "_Counter", counter + 1, TimeSpan.FromMinutes(60));
                _myCache.Cache.Set("SmsOtp_" + request.Mobile.FixMobileNumber(), otp, TimeSpan.FromMinutes(60));
            }
            catch (Exception ex)
            {
                return Result.Fail<Guid>(Error.Create(ex.Message));
            }

            return Result.Ok(batchId);
        }
    }
}
