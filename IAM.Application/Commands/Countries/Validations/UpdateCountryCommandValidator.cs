/*
 * Validates an UpdateCountryCommand with the same Name and NameAlt rules used when creating a
 * country. It also requires the Id to be present and not equal to CountryId.Empty.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Countries.Commands;
using IAM.Shared.Ids;

namespace IAM.Application.Commands.Countries.Validations
{
    public class UpdateCountryCommandValidator : AbstractValidator<UpdateCountryCommand>
    {
        public UpdateCountryCommandValidator(IStringLocalizer<UpdateCountryCommand> localizer)
        {
            RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(CountryId.Empty).WithMessage(localizer["IsRequired"]);
            // With the default cascade, a null Name reports only IsRequired, because the length
            // rules skip null. "Al" fails with IsTooShort, and a 151-character name fails with
            // IsTooLong.
            RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
                .MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
            RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"])
                .MaximumLength(150).WithMessage(localizer["IsTooLong"]);

        }
    }
}
