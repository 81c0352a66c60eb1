/*
 * Validates AddUserProfileLanguageCommand: the profile, language and language-level ids must each
 * be non-null and differ from their type's Empty value, and either failure yields the same
 * localized "is required" message naming the field.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;

using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileLanguageCommandValidator : AbstractValidator<AddUserProfileLanguageCommand>
{
    public AddUserProfileLanguageCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {


        // Messages are formatted once, when the validator is constructed, by inserting the
        // localized field name into the localized "{0}IsRequired" template, so the culture active
        // at construction is the one used.
        RuleFor(x => x.UserProfileId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["UserProfileId"])).NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
        RuleFor(x => x.LanguageId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["LanguageId"])).NotEqual(LanguageId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageId"]));
        RuleFor(x => x.LanguageLevelId).NotNull().WithMessage(string.Format(sharedLocalizer[ "{0}IsRequired"], sharedLocalizer["LanguageLevelId"])).NotEqual(LanguageLevelId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageLevelId"]));
    }
}
