/*
 * Validates AddUserProfileProgrammingSkillCommand: the profile, technical and technical-level ids
 * must be non-null and differ from their type's Empty value, each reporting a localized "is
 * required" message, and Years must fall within 1 to 100 inclusive.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;

using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileProgrammingSkillCommandValidator : AbstractValidator<AddUserProfileProgrammingSkillCommand>
{
    public AddUserProfileProgrammingSkillCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {


        RuleFor(x => x.UserProfileId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["UserProfileId"])).NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
        RuleFor(x => x.TechnicalId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["TechnicalId"])).NotEqual(TechnicalId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalId"]));
        RuleFor(x => x.TechnicalLevelId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["TechnicalLevelId"])).NotEqual(TechnicalLevelId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalLevelId"]));
        // Years of 1 and 100 pass, while 0 or 101 fail. The interpolated part evaluates to the
        // plain text "1 - 100" before string.Format runs, so it is appended after the localized
        // "{0}ShouldBeBetween" text, whose {0} then receives the localized "Years" name.
        RuleFor(x => x.Years).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["Years"])).InclusiveBetween(1, 100)
            .WithMessage(string.Format(sharedLocalizer["{0}ShouldBeBetween"].Value + $"{1} - {100}", sharedLocalizer["Years"]));
    }
}
