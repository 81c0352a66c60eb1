/*
 * FluentValidation rules for the delete command: Id must be non-null and must not equal
 * EducationalEntityId.Empty. Both failures report the same localized IsRequired message, so an
 * empty Id is treated as a missing one.
 */
using FluentValidation;
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationEntities.Validations;

/// <summary>
/// DeleteEducationalEntityCommandValidator.
/// </summary>
public class DeleteEducationalEntityCommandValidator : AbstractValidator<DeleteEducationalEntityCommand>
{
    public DeleteEducationalEntityCommandValidator(IStringLocalizer<DeleteEducationalEntityCommand> localizer)
    {
        RuleFor(x => x.Id)
             .NotNull().WithMessage(localizer["IsRequired"])
             .NotEqual(EducationalEntityId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
