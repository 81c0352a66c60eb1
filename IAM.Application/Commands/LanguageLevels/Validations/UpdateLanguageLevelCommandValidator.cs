/*
 * Validates an update by requiring an Id that is non-null and not LanguageLevelId.Empty, and a
 * non-null Name of 3 to 150 characters. For example, a two-letter name fails as IsTooShort.
 */
using FluentValidation;
using IAM.Application.Commands.LanguageLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.LanguageLevels.Validations;

public class UpdateLanguageLevelCommandValidator : AbstractValidator<UpdateLanguageLevelCommand>
{
    public UpdateLanguageLevelCommandValidator(IStringLocalizer<UpdateLanguageLevelCommand> localizer)
    {
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(LanguageLevelId.Empty)
            .WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
