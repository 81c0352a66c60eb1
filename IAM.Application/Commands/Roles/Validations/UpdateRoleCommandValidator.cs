/*
 * Validates role updates: Id must be present, and Name, NormalizedName and ConcurrencyStamp must
 * each be non-null and 3 to 150 characters long.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Roles.Validations;

public class UpdateRoleCommandValidator : AbstractValidator<Commands.UpdateRoleCommand>
{
    public UpdateRoleCommandValidator(IStringLocalizer<Commands.UpdateRoleCommand> localizer)
    {
        // Id is only checked for null, so an empty string passes this rule; the update handler
        // separately refuses it.
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        RuleFor(x => x.NormalizedName).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        RuleFor(x => x.ConcurrencyStamp).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
