/*
 * Rejects an education level creation request whose Name is null, shorter than 3 or longer than
 * 150 characters, and attaches a localized message to each failing rule.
 */
using FluentValidation;
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EducationLevels.Validations;

public class CreateEducationLevelCommandValidator : AbstractValidator<CreateEducationLevelCommand>
{
    public CreateEducationLevelCommandValidator(IStringLocalizer<CreateEducationLevelCommand> localizer)
    {
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
