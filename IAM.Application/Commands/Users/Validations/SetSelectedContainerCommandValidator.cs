/*
 * Checks that a SetSelectedContainerCommand names a user, a container and an application. Each id
 * is rejected when it is null or equal to its type's Empty value, and both checks report the same
 * localized IsRequired message. The three rules are independent, so several errors can come back
 * at once.
 */
using FluentValidation;
using IAM.Application.Commands.Users.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Users.Validations;

public class SetSelectedContainerCommandValidator : AbstractValidator<SetSelectedContainerCommand>
{
    public SetSelectedContainerCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // The message string is built when the constructor runs, so it uses the culture that was
        // active when the validator was created.
        RuleFor(x => x.UserId)
            .NotNull()
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["UserId"]]}")
            .NotEqual(UserId.Empty)
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["UserId"]]}");

        RuleFor(x => x.IdsContainerId)
            .NotNull()
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["IdsContainerId"]]}")
            .NotEqual(IdsContainerId.Empty)
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["IdsContainerId"]]}");

        RuleFor(x => x.IdsApplicationId)
            .NotNull()
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["IdsApplicationId"]]}")
            .NotEqual(IdsApplicationId.Empty)
            .WithMessage($"{sharedLocalizer["{0}IsRequired", sharedLocalizer["IdsApplicationId"]]}");
    }
}
