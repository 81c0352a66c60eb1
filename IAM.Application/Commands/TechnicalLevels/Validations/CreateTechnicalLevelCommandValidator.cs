/*
 * Validates a create-technical-level command with FluentValidation, checking only Name and taking
 * each message from the command's localizer.
 */
using FluentValidation;
using IAM.Application.Commands.TechnicalLevels.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.TechnicalLevels.Validations;

public class CreateTechnicalLevelCommandValidator : AbstractValidator<CreateTechnicalLevelCommand>
{
    public CreateTechnicalLevelCommandValidator(IStringLocalizer<CreateTechnicalLevelCommand> localizer)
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
