/*
 * FluentValidation rules for creating a region, with messages taken from the localizer under the
 * keys IsRequired, IsTooShort and IsTooLong.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Regions.Validations;

public class CreateRegionCommandValidator : AbstractValidator<Commands.CreateRegionCommand>
{
    public CreateRegionCommandValidator(IStringLocalizer<Commands.CreateRegionCommand> localizer)
    {
        RuleFor(x => x.CountryId).NotEqual(Shared.Ids.CountryId.Empty).NotNull().WithMessage(localizer["IsRequired"])
            .WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"]).MinimumLength(3)
            .WithMessage(localizer["IsTooShort"]).MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        // NameAlt has no NotNull rule, and FluentValidation's length validators pass a null value,
        // so a missing alternate name is accepted, while an empty one fails the 3-character
        // minimum.
        RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"]).MaximumLength(150)
            .WithMessage(localizer["IsTooLong"]);
    }
}
