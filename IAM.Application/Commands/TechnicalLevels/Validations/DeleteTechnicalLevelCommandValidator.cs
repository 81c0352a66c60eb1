/*
 * Rejects a delete-technical-level command whose Id is null or equal to TechnicalLevelId.Empty.
 */
using FluentValidation;
using IAM.Application.Commands.TechnicalLevels.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.TechnicalLevels.Validations;

public class DeleteTechnicalLevelCommandValidator : AbstractValidator<DeleteTechnicalLevelCommand>
{
    public DeleteTechnicalLevelCommandValidator(IStringLocalizer<DeleteTechnicalLevelCommand> localizer)
    {
        // Both checks report the same localized IsRequired text, so an empty id reads as a missing
        // one.
        RuleFor(x => x.Id)
            .NotNull()
            .WithMessage(localizer["IsRequired"])
            .NotEqual(TechnicalLevelId.Empty)
            .WithMessage(localizer["IsRequired"]);
    }
}
