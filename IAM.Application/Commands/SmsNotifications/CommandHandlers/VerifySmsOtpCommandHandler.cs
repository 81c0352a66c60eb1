/*
 * Checks a submitted SMS code against the one that the create handler cached for the normalized
 * mobile number. Wrong attempts are counted in a separate cache entry with a 60-minute lifetime. A
 * matching code is removed from the cache, so it can be used only once.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Models;

namespace IAM.Application.Commands.SmsNotifications.CommandHandlers
{
    public class VerifySmsOtpCommandHandler :
    ICommandHandler<VerifySmsOtpCommand>
    {
        private readonly MyMemoryCache _myCache;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public VerifySmsOtpCommandHandler(MyMemoryCache myCache, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _myCache = myCache;
            _sharedLocalizer = sharedLocalizer;
        }
        public async Task<Result> Handle(VerifySmsOtpCommand request, CancellationToken cancellationToken)
        {
            _myCache.Cache.TryGetValue("SmsOtp_" + request.Mobile.FixMobileNumber() + "_FailedCounter", out int? failedCounter);
            if (failedCounter == null)
                _myCache.Cache.Set("SmsOtp_" + request.Mobile.FixMobileNumber() + "_FailedCounter", 0, TimeSpan.FromMinutes(60));
            failedCounter ??= 0;

            _myCache.Cache.TryGetValue("SmsOtp_" + request.Mobile.FixMobileNumber(), out string code);
            _myCache.Cache.TryGetValue("SmsOtp_" + request.Mobile.FixMobileNumber() + "_Counter", out int? counter);
            counter ??= 0;

            // Three wrong attempts lock out verification, even with the right code, until the
            // failed-counter entry expires 60 minutes after it was last set.
            if (failedCounter >= 3)
                return Result.Fail(Error.Create(_sharedLocalizer["TooManyVerifications"]));

            // The send counter is compared with > 3, unlike the create handler's >= 3, so a number
            // with exactly three sends can still verify.
            if (counter > 3)
                return Result.Fail(Error.Create(_sharedLocalizer["TooManyRequest"]));

            // A missing cached code, whether expired, already used or never sent, counts as a
            // failed attempt just like a wrong code.
            if (code == null || request.Code != code)
            {
                _myCache.Cache.Set("SmsOtp_" + request.Mobile.FixMobileNumber() + "_FailedCounter", failedCounter + 1, TimeSpan.FromMinutes(60));
                return Result.Fail<Guid>(Error.Invalid("SmsMessage"));
            }

            _myCache.Cache.Remove("SmsOtp_" + request.Mobile.FixMobileNumber());

            return Result.Ok();
        }
    }
}
