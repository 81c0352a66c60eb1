/*
 * Declares the FluentValidation rules a CreateCityCommand must pass, and reads each failure
 * message from the localizer by key.
 */
using FluentValidation;
using IAM.Application.Commands.Cities.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Cities.Validations
{
    public class CreateCityCommandValidator : AbstractValidator<CreateCityCommand>
    {
        public CreateCityCommandValidator(IStringLocalizer<CreateCityCommand> localizer)
        {
            // An Id equal to RegionId.Empty fails with the same IsRequired message as a missing
            // one.
            RuleFor(x => x.RegionId).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(RegionId.Empty).WithMessage(localizer["IsRequired"]);
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
                .MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
            // NameAlt has no NotNull rule, and the length rules let null through, so it may be
            // left out. When it is given, it must be 3 to 150 characters long.
            RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);

        }
    }
}
