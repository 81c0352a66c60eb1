/*
 * Update rules match the create rules and also require a region Id that is neither null nor
 * RegionId.Empty.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Regions.Validations;

public class UpdateRegionCommandValidator : AbstractValidator<Commands.UpdateRegionCommand>
{
    public UpdateRegionCommandValidator(IStringLocalizer<Commands.UpdateRegionCommand> localizer)
    {
        // Both WithMessage calls attach to NotNull, so a NotEqual(Empty) failure reports the
        // library default instead of IsRequired.
        RuleFor(x => x.Id).NotEqual(Shared.Ids.RegionId.Empty).NotNull().WithMessage(localizer["IsRequired"])
            .WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.CountryId).NotEqual(Shared.Ids.CountryId.Empty).NotNull().WithMessage(localizer["IsRequired"])
            .WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3)
            .WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        // A null NameAlt passes, because length rules skip null values.
        RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150)
            .WithMessage(localizer["IsTooLong"]);
    }
}
