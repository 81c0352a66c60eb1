/*
 * Requires a DeleteLanguageCommand to name a real language id, refusing the default value, null
 * and LanguageId.Empty.
 */
using FluentValidation;
using IAM.Application.Commands.Languages.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Languages.Validations
{
    public class DeleteLanguageCommandValidator : AbstractValidator<DeleteLanguageCommand>
    {
        public DeleteLanguageCommandValidator(IStringLocalizer<DeleteLanguageCommand> localizer)
        {
            // WithMessage binds to the check just before it, so NotEmpty reports
            // FluentValidation's default text and only NotNull and NotEqual use IsRequired.
            RuleFor(x => x.Id).NotEmpty().NotNull().WithMessage(localizer["IsRequired"]).NotEqual(LanguageId.Empty).WithMessage(localizer["IsRequired"]);
        }
    }
}
