/*
 * FluentValidation rules for the selected-container update command, requiring both the application
 * id and the container id to be non-null and different from their Empty values.
 */
using FluentValidation;
using IAM.Application.Commands.UserIdentitySelectedContainers.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserIdentitySelectedContainers.Validations;

public class UpdateUserIdentitySelectedContainerCommandValidator : AbstractValidator<UpdateUserIdentitySelectedContainerCommand>
{
    public UpdateUserIdentitySelectedContainerCommandValidator(IStringLocalizer<UpdateUserIdentitySelectedContainerCommand> localizer)
    {
        // WithMessage applies only to the NotEqual check before it, so an Empty id reports the
        // localized IsRequired text, while a null id fails NotNull with FluentValidation's default
        // message.
        RuleFor(x => x.IdsApplicationId)
            .NotNull()
            .NotEqual(IdsApplicationId.Empty)
            .WithMessage(localizer["IsRequired"]);

        RuleFor(x => x.IdsContainerId)
            .NotNull()
            .NotEqual(IdsContainerId.Empty)
            .WithMessage(localizer["IsRequired"]);
    }
}
