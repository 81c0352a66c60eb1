/*
 * Validates an update-technical command: the id must be set and not Empty, and the name must fit
 * the same bounds as on creation.
 */
using FluentValidation;
using IAM.Application.Commands.Technicals.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Technicals.Validations;

public class UpdateTechnicalCommandValidator : AbstractValidator<UpdateTechnicalCommand>
{
    public UpdateTechnicalCommandValidator(IStringLocalizer<UpdateTechnicalCommand> localizer)
    {
        // WithMessage attaches only to NotEqual here, so a null Id gets FluentValidation's default
        // message while an Empty Id gets IsRequired.
        RuleFor(x => x.Id)
            .NotNull().NotEqual(TechnicalId.Empty)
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
