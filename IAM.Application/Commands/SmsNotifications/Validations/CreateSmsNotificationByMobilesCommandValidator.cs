/*
 * Validates a request to send an SMS notification to explicit mobile numbers, reporting each
 * failure with a localized message looked up by key.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.Validations
{
    public class CreateSmsNotificationByMobilesCommandValidator : AbstractValidator<CreateSmsNotificationByMobilesCommand>
    {
        public CreateSmsNotificationByMobilesCommandValidator(
            IStringLocalizer<CreateSmsNotificationByMobilesCommand> localizer)
        {
            RuleFor(x => x.SmsTemplateId).NotEqual(SmsTemplateId.Empty).WithMessage(localizer["IsRequired"])
                .NotNull().WithMessage(localizer["IsRequired"]);
            // The null check always runs, but the condition limits the format check to a non-empty
            // list, so an empty list passes; a list in which any number fails IsValidMobile is
            // rejected as Invalid.
            RuleFor(x => x.Mobiles).NotNull().WithMessage(localizer["IsRequired"])
                .Must(s => s.All(mobile => mobile.IsValidMobile())).When(s => s.Mobiles is { Count: > 0 }, ApplyConditionTo.CurrentValidator)
                .WithMessage(localizer["Invalid"]);
            RuleFor(x => x.Schedule).GreaterThan(DateTimeOffset.Now).When(s => s.Schedule.HasValue)
                .WithMessage(localizer["MustBeInFuture"]);
        }
    }
}
