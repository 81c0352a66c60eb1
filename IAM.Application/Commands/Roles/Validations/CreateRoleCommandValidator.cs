/*
 * Declares validation rules for creating a role: Name, NormalizedName and ConcurrencyStamp must
 * each be non-null and 3 to 150 characters long, and every failure message comes from the
 * localizer for the command type.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Roles.Commands;

namespace IAM.Application.Commands.Roles.Validations
{
    public class CreateRoleCommandValidator : AbstractValidator<CreateRoleCommand>
    {
        public CreateRoleCommandValidator(IStringLocalizer<CreateRoleCommand> localizer)
        {
            // Both length bounds are inclusive, so 3 characters passes and 151 fails;
            // FluentValidation's length checks skip null values, so a null only reports
            // IsRequired.
            RuleFor(x => x.Name)
                .NotNull().WithMessage(localizer["IsRequired"])
                .MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
            
            RuleFor(x => x.NormalizedName)
                .NotNull().WithMessage(localizer["IsRequired"])
                .MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
            
            RuleFor(x => x.ConcurrencyStamp)
                .NotNull().WithMessage(localizer["IsRequired"])
                .MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);

        }
    }
}
