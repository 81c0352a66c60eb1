/*
 * Checks an UpdateLanguageCommand: Id must not be default, null or LanguageId.Empty, and Name must
 * be present and 3 to 150 characters long, so a four-letter name passes while "ab" fails with
 * IsTooShort.
 */
using IAM.Application.Commands.Languages.Commands;
using IAM.Shared.Ids;
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Languages.Validations
{
    public class UpdateLanguageCommandValidator : AbstractValidator<UpdateLanguageCommand>
    {
        public UpdateLanguageCommandValidator(IStringLocalizer<UpdateLanguageCommand> localizer)
        {
            RuleFor(x => x.Id).NotEmpty().NotNull().WithMessage(localizer["IsRequired"]).NotEqual(LanguageId.Empty).WithMessage(localizer["IsRequired"]);
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        }
    }
}
