/*
 * Requires a notification id only when no batch id is given. The NotEqual rule runs regardless, so
 * a supplied id equal to SmsNotificationId.Empty is rejected even alongside a batch id.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Domain.Domains;
using IAM.Shared.Ids;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.Validations;

public class SendSmsNotificationCommandValidator : AbstractValidator<SendSmsNotificationCommand>
{
    public SendSmsNotificationCommandValidator(IStringLocalizer<SendSmsNotificationCommand> localizer)
    {
        RuleFor(x => x.SmsNotificationId).NotNull()
            .When(s=>!s.BatchId.HasValue).WithMessage(localizer["IsRequired"])
            .NotEqual(SmsNotificationId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
