/*
 * Validates a request to send an SMS notification to groups. The template id must be set and must
 * not be the empty id, and the group collection must be present. An optional schedule must lie in
 * the future, and each failure carries a localized message looked up by key.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Shared.Ids;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.Validations
{
    public class CreateSmsNotificationByGroupsCommandValidator : AbstractValidator<CreateSmsNotificationByGroupsCommand>
    {
        public CreateSmsNotificationByGroupsCommandValidator(
            IStringLocalizer<CreateSmsNotificationByGroupsCommand> localizer)
        {
            RuleFor(x => x.SmsTemplateId).NotEqual(SmsTemplateId.Empty).WithMessage(localizer["IsRequired"])
                .NotNull().WithMessage(localizer["IsRequired"]);
            RuleFor(x => x.Groups).NotNull().WithMessage(localizer["IsRequired"]);
            // A null Schedule skips this check, so a request with no schedule is accepted.
            RuleFor(x => x.Schedule).GreaterThan(DateTimeOffset.Now).When(s => s.Schedule.HasValue)
                .WithMessage(localizer["MustBeInFuture"]);
        }
    }
}
