/*
 * Rejects a delete-technical command whose Id is null or equal to TechnicalId.Empty.
 */
using FluentValidation;
using IAM.Application.Commands.Technicals.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Technicals.Validations;

public class DeleteTechnicalCommandValidator : AbstractValidator<DeleteTechnicalCommand>
{
    public DeleteTechnicalCommandValidator(IStringLocalizer<DeleteTechnicalCommand> localizer)
    {
        // Both checks report the same localized IsRequired text, so an empty id reads as a missing
        // one.
        RuleFor(x => x.Id)
            .NotNull()
            .WithMessage(localizer["IsRequired"])
            .NotEqual(TechnicalId.Empty)
            .WithMessage(localizer["IsRequired"]);
    }
}
