/*
 * Rejects a region delete whose Id is null or RegionId.Empty.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Regions.Validations;

public class DeleteRegionCommandValidator : AbstractValidator<Commands.DeleteRegionCommand>
{
    public DeleteRegionCommandValidator(IStringLocalizer<Commands.DeleteRegionCommand> localizer)
    {
        // Both WithMessage calls attach to NotNull, so the Empty check reports the library's
        // default message.
        RuleFor(x => x.Id).NotEqual(Shared.Ids.RegionId.Empty).NotNull().WithMessage(localizer["IsRequired"])
            .WithMessage(localizer["IsRequired"]);
    }
}
