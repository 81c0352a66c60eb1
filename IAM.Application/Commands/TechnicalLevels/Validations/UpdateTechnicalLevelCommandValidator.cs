/*
 * Validates an update-technical-level command: the id must be set and not Empty, and the name must
 * fit the same bounds as on creation.
 */
using FluentValidation;
using IAM.Application.Commands.TechnicalLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.TechnicalLevels.Validations;

public class UpdateTechnicalLevelCommandValidator : AbstractValidator<UpdateTechnicalLevelCommand>
{
    public UpdateTechnicalLevelCommandValidator(IStringLocalizer<UpdateTechnicalLevelCommand> localizer)
    {
        // WithMessage attaches only to NotEqual here, so a null Id gets FluentValidation's default
        // message while an Empty Id gets IsRequired.
        RuleFor(x => x.Id)
            .NotNull().NotEqual(TechnicalLevelId.Empty)
            .WithMessage(localizer["IsRequired"]);
        // Same rules as creation: non-null, then 3 to 150 characters.
        RuleFor(x => x.Name)
            .NotNull()
            .WithMessage(localizer["IsRequired"])
            .MinimumLength(3)
            .WithMessage(localizer["IsTooShort"])
            .MaximumLength(150)
            .WithMessage(localizer["IsTooLong"]);
    }
}
