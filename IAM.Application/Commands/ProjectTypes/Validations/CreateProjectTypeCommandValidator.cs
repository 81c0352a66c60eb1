/*
 * Checks a project-type creation command: Name must be non-null and 3 to 150 characters long, with
 * localized "IsRequired", "IsTooShort" or "IsTooLong" messages. Id and IsActive are not checked.
 */
using FluentValidation;
using IAM.Application.Commands.ProjectTypes.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.ProjectTypes.Validations;

public class CreateProjectTypeCommandValidator : AbstractValidator<CreateProjectTypeCommand>
{
    public CreateProjectTypeCommandValidator(IStringLocalizer<CreateProjectTypeCommand> localizer)
    {
        // A null Name yields only the IsRequired message, since the length rules pass null values.
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
