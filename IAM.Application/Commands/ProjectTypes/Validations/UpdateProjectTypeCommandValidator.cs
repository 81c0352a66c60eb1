/*
 * Checks a project-type update command. Id must be present and not ProjectTypeId.Empty, and Name
 * must be non-null and 3 to 150 characters long. Messages come from the localizer bound to the
 * command type.
 */
using FluentValidation;
using IAM.Application.Commands.ProjectTypes.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.ProjectTypes.Validations;

public class UpdateProjectTypeCommandValidator : AbstractValidator<UpdateProjectTypeCommand>
{
    public UpdateProjectTypeCommandValidator(IStringLocalizer<UpdateProjectTypeCommand> localizer)
    {
        RuleFor(x => x.Id)
            .NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(ProjectTypeId.Empty).WithMessage(localizer["IsRequired"]);

        // A two-character name such as "AB" fails only IsTooShort, and a null name fails only
        // IsRequired.
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
