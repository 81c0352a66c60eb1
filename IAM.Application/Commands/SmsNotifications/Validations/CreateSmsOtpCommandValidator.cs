/*
 * Validates a request for a one-time SMS code by checking its single mobile number.
 */
using FluentValidation;
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Shared.Extensions;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.Validations
{
    public class CreateSmsOtpCommandValidator : AbstractValidator<CreateSmsOtpCommand>
    {
        public CreateSmsOtpCommandValidator(IStringLocalizer<CreateSmsOtpCommand> localizer)
        {
            // For a string, NotEmpty already rejects null, empty and whitespace-only values; the
            // Must step then applies the shared mobile format check.
            RuleFor(x => x.Mobile).NotEmpty().WithMessage(localizer["IsRequired"]).NotNull()
                .WithMessage(localizer["IsRequired"]).Must(s => s.IsValidMobile())
                .WithMessage(localizer["Invalid"]);
        }
    }
}
