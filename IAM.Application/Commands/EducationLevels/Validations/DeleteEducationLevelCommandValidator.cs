/*
 * FluentValidation rules for the delete command: Id must be non-null and not
 * EducationLevelId.Empty. Both failures report the same localized IsRequired message, so an empty
 * Id counts as missing.
 */
using FluentValidation;
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationLevels.Validations;

/// <summary>
/// DeleteEducationLevelCommandValidator.
/// </summary>
public class DeleteEducationLevelCommandValidator : AbstractValidator<DeleteEducationLevelCommand>
{
    public DeleteEducationLevelCommandValidator(IStringLocalizer<DeleteEducationLevelCommand> localizer)
    {
        RuleFor(x => x.Id)
            .NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(EducationLevelId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
