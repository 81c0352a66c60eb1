/*
 * Rejects a CreateLanguageCommand whose Name is null, shorter than 3 characters or longer than
 * 150, and returns the localized IsRequired, IsTooShort or IsTooLong message for the failing
 * check.
 */
using IAM.Application.Commands.Languages.Commands;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Languages.Validations
{
    public class CreateLanguageCommandValidator : AbstractValidator<CreateLanguageCommand>
    {
        public CreateLanguageCommandValidator(IStringLocalizer<CreateLanguageCommand> localizer)
        {
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        }
    }
}
