/*
 * Checks an UpdateNationalityCommand: Id may not be default, null or NationalityId.Empty, Name
 * must be present with 3 to 150 characters, and NameAlt has only length limits.
 */
using IAM.Application.Commands.Nationalities.Commands;
using IAM.Shared.Ids;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Nationalities.Validations
{
    public class UpdateNationalityCommandValidator : AbstractValidator<UpdateNationalityCommand>
    {
        public UpdateNationalityCommandValidator(IStringLocalizer<UpdateNationalityCommand> localizer)
        {
            RuleFor(x => x.Id).NotEmpty().NotNull().WithMessage(localizer["IsRequired"]).NotEqual(NationalityId.Empty).WithMessage(localizer["IsRequired"]);
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
            // FluentValidation's length checks let a null value pass, so NameAlt may be left out,
            // but an empty string fails MinimumLength(3) with IsTooShort.
            RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        }
    }
}
