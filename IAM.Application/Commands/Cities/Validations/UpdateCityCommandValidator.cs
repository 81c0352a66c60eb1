/*
 * Validates UpdateCityCommand with localized messages. Both ids must be present and not Empty, and
 * Name and NameAlt must be non-null and from 1 to 150 characters long.
 */
using FluentValidation;
using IAM.Application.Commands.Cities.Commands;
using IAM.Application.Commands.EmailNotifications.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Cities.Validations
{
    public class UpdateCityCommandValidator : AbstractValidator<UpdateCityCommand>
    {
        public UpdateCityCommandValidator(IStringLocalizer<UpdateCityCommand> localizer)
        {
            // Both the null check and the Empty check report the same "IsRequired" message, so the
            // caller cannot tell which one failed.
            RuleFor(x => x.Id).NotNull()
                .WithMessage(localizer["IsRequired"])
                .NotEqual(Shared.Ids.CityId.Empty)
                .WithMessage(localizer["IsRequired"]);

            RuleFor(x => x.RegionId).NotNull()
                .WithMessage(localizer["IsRequired"])
                .NotEqual(Shared.Ids.RegionId.Empty)
                .WithMessage(localizer["IsRequired"]);

            // Under FluentValidation's length rules, "" fails MinimumLength(1) with IsTooShort, a
            // 151-character name fails MaximumLength(150) with IsTooLong, and null reports only
            // IsRequired.
            RuleFor(x => x.Name).NotNull()
                .WithMessage(localizer["IsRequired"])
                .MinimumLength(1)
                .WithMessage(localizer["IsTooShort"])
                .MaximumLength(150)
                .WithMessage(localizer["IsTooLong"]);

            RuleFor(x => x.NameAlt).NotNull()
                .WithMessage(localizer["IsRequired"])
                .MinimumLength(1)
                .WithMessage(localizer["IsTooShort"])
                .MaximumLength(150)
                .WithMessage(localizer["IsTooLong"]);
        }
    }
}
