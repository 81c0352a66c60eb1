/*
 * FluentValidation rules for the create command: Name must be non-null and 3 to 150 characters
 * long. Each failure reports a message looked up by key in the command's localizer. For example,
 * "ab" fails MinimumLength and yields IsTooShort.
 */
using FluentValidation;
using IAM.Application.Commands.EducationEntities.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationEntities.Validations;

/// <summary>
/// CreateEducationalEntityCommandValidator.
/// </summary>
public class CreateEducationalEntityCommandValidator : AbstractValidator<CreateEducationalEntityCommand>
{
    public CreateEducationalEntityCommandValidator( IStringLocalizer<CreateEducationalEntityCommand> localizer)
    {
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
