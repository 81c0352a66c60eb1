/*
 * Validates a create-technical command with FluentValidation, checking only Name and taking each
 * message from the command's localizer.
 */
using FluentValidation;
using IAM.Application.Commands.Technicals.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Technicals.Validations;

public class CreateTechnicalCommandValidator : AbstractValidator<CreateTechnicalCommand>
{
    public CreateTechnicalCommandValidator(IStringLocalizer<CreateTechnicalCommand> localizer)
    {
        // Name must be non-null and 3 to 150 characters long; for example "ab" fails with
        // IsTooShort and a 151-character name fails with IsTooLong.
        RuleFor(x => x.Name)
            .NotNull()
            .WithMessage(localizer["IsRequired"])
            .MinimumLength(3)
            .WithMessage(localizer["IsTooShort"])
            .MaximumLength(150)
            .WithMessage(localizer["IsTooLong"]);
    }
}
