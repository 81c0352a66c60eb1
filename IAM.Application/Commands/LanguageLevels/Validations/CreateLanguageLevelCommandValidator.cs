/*
 * Checks a CreateLanguageLevelCommand before it is handled: Name must be present and between 3 and
 * 150 characters long, and each failure reports a localized message.
 */
using IAM.Application.Commands.LanguageLevels.Commands;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.LanguageLevels.Validations
{
    public class CreateLanguageLevelCommandValidator : AbstractValidator<CreateLanguageLevelCommand>
    {
        public CreateLanguageLevelCommandValidator(IStringLocalizer<CreateLanguageLevelCommand> localizer)
        {
            // Each WithMessage binds to the check just before it, so a null name gives IsRequired,
            // "ab" gives IsTooShort and a 151-character name gives IsTooLong.
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        }
    }
}
