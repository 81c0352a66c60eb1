/*
 * FluentValidation rules for the update command. Id must be non-null and not
 * EducationLevelId.Empty, with both failures reported as IsRequired. The UiOption fields carry no
 * rules here.
 */
using FluentValidation;
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationLevels.Validations;

/// <summary>
/// UpdateEducationLevelCommandValidator.
/// </summary>
public class UpdateEducationLevelCommandValidator : AbstractValidator<UpdateEducationLevelCommand>
{
    public UpdateEducationLevelCommandValidator( IStringLocalizer<UpdateEducationLevelCommand> localizer)
    {
        RuleFor(x => x.Id)
            .NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(EducationLevelId.Empty).WithMessage(localizer["IsRequired"]);
        
        // Name must be non-null and 3 to 150 characters long. For example, "ab" yields IsTooShort
        // and a 151-character name yields IsTooLong.
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
