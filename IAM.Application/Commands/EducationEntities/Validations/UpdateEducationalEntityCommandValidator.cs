/*
 * FluentValidation rules for the update command. Id must be non-null and not
 * EducationalEntityId.Empty, with both failures reported as IsRequired. Name must be non-null and
 * 3 to 150 characters long.
 */
using FluentValidation;
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationEntities.Validations;

/// <summary>
/// UpdateEducationalEntityCommandValidator.
/// </summary>
public class UpdateEducationalEntityCommandValidator : AbstractValidator<UpdateEducationalEntityCommand>
{
    public UpdateEducationalEntityCommandValidator(IStringLocalizer<UpdateEducationalEntityCommand> localizer)
    {
        RuleFor(x => x.Id)
             .NotNull().WithMessage(localizer["IsRequired"])
             .NotEqual(EducationalEntityId.Empty).WithMessage(localizer["IsRequired"]);

        // A 151-character name passes NotNull and MinimumLength, fails MaximumLength and reports
        // IsTooLong.
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
