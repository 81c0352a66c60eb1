/*
 * Rejects OTP verification requests whose mobile is missing or fails IsValidMobile, or whose code
 * is missing.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Domain.Domains;
using FluentValidation;
using IAM.Shared.Extensions;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.Validations;

public class VerifySmsOtpCommandValidator : AbstractValidator<VerifySmsOtpCommand>
{
    public VerifySmsOtpCommandValidator(IStringLocalizer<VerifySmsOtpCommand> localizer)
    {
        RuleFor(x => x.Mobile)
            .NotEmpty().WithMessage(localizer["IsRequired"])
            .NotNull().WithMessage(localizer["IsRequired"])
            .Must(s => s.IsValidMobile()).WithMessage(localizer["Invalid"]);
        

        // Only the presence of the code is checked; no length or format rule is applied to it.
        RuleFor(x => x.Code)
            .NotEmpty().WithMessage(localizer["IsRequired"])
            .NotNull().WithMessage(localizer["IsRequired"]);

    }
}
