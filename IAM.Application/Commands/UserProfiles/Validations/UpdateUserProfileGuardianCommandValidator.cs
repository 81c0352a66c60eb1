/*
 * Checks an update to a user profile's guardian before it is handled, using FluentValidation rules
 * whose messages come from a localizer tied to the command type. Each property has its own rule
 * chain, and failures are reported under the localized keys "IsRequired", "IsTooShort",
 * "IsTooLong" or "IsNotValidNationalId".
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Extensions;
using Microsoft.Extensions.Localization;
using Microsoft.IdentityModel.Tokens;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class UpdateUserProfileGuardianCommandValidator : AbstractValidator<UpdateUserProfileGuardianCommand>
{
    public UpdateUserProfileGuardianCommandValidator(IStringLocalizer<UpdateUserProfileGuardianCommand> localizer) 
    {

        // An id must be non-null and must also differ from its Empty value, and both failures
        // share the "IsRequired" message.
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(Shared.Ids.UserProfileGuardianId.Empty).WithMessage(localizer["IsRequired"]);

        RuleFor(x => x.UserProfileId).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(Shared.Ids.UserProfileId.Empty).WithMessage(localizer["IsRequired"]);

        // Length limits are inclusive: a first name of 2 to 50 characters passes, so "Al" is
        // accepted and "A" fails with IsTooShort, while father and family names need at least 3.
        RuleFor(x => x.FirstName)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(2).WithMessage(localizer["IsTooShort"])
            .MaximumLength(50).WithMessage(localizer["IsTooLong"]);
        RuleFor(x => x.FatherName)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(50).WithMessage(localizer["IsTooLong"]);
        RuleFor(x => x.FamilyName)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(50).WithMessage(localizer["IsTooLong"]);

        // The lambdas guard against null because later checks in a chain still run after one
        // fails. A null NationalId is reported twice as required but never as an invalid id.
        RuleFor(x => x.NationalId).NotNull().WithMessage(localizer["IsRequired"])
           .Must(s => s != null && !s.Value.IsNullOrEmpty()).WithMessage(localizer["IsRequired"])
           .Must(s => s == null || s.Value.NationalIdCheck() != NationIdType.Invalid).WithMessage(localizer["IsNotValidNationalId"]);
        RuleFor(x => x.EmailAddress).Must(s => s != null && !s.Value.IsNullOrEmpty()).WithMessage(localizer["IsRequired"])
            .NotNull().WithMessage(localizer["IsRequired"]);
        RuleFor(x => x.Mobile1).Must(s => s != null && !s.Value.IsNullOrEmpty()).WithMessage(localizer["IsRequired"])
        .NotNull().WithMessage(localizer["IsRequired"]);
        // Mobile2 is optional: the check runs only when its value has more than one character.
        RuleFor(x => x.Mobile2).Must(s => s != null && !s.Value.IsNullOrEmpty())
            .When(s => s.Mobile2 != null && s.Mobile2.Value.Length > 1).WithMessage(localizer["IsRequired"]);

        RuleFor(x => x.RelationTypeId).NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(Shared.Ids.RelationTypeId.Empty).WithMessage(localizer["IsRequired"]);
        

        RuleFor(x => x.NationalityId).NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(Shared.Ids.NationalityId.Empty).WithMessage(localizer["IsRequired"]);

        RuleFor(x => x.CountryId).NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(Shared.Ids.CountryId.Empty).WithMessage(localizer["IsRequired"]);

        // The When covers only NotNull, so a city is required only for Saudi Arabia, while
        // NotEqual against Empty runs for every country.
        RuleFor(x => x.CityId).NotNull().When(s => s.CountryId == Country.SaudiArabia.Id).WithMessage(localizer["IsRequired"]).NotEqual(Shared.Ids.CityId.Empty).WithMessage(localizer["IsRequired"]);

    }
}
