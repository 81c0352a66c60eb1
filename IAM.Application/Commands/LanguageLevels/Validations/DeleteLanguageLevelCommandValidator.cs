/*
 * Rejects a delete command whose Id is null or equal to LanguageLevelId.Empty. Both cases use the
 * same localized IsRequired message.
 */
using FluentValidation;
using IAM.Application.Commands.LanguageLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.LanguageLevels.Validations;

public class DeleteLanguageLevelCommandValidator : AbstractValidator<DeleteLanguageLevelCommand>
{
    public DeleteLanguageLevelCommandValidator(IStringLocalizer<DeleteLanguageLevelCommand> localizer)
    {
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(LanguageLevelId.Empty)
            .WithMessage(localizer["IsRequired"]);
    }
}
