/*
 * Validates an update to a user profile's language entry with FluentValidation. The constructor
 * registers one rule per identifier, and each rule rejects both a null value and that id type's
 * Empty value. Every error text comes from the shared localizer: the localized "{0}IsRequired"
 * template with the localized field name filled in.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;
public class UpdateUserProfileLanguageCommandValidator : AbstractValidator<UpdateUserProfileLanguageCommand>
{
    /// <summary>
    /// All message strings are formatted once, when the validator is constructed. Each rule
    /// therefore keeps the text the localizer returned at that moment instead of looking it up on
    /// every validation.
    /// </summary>
    public UpdateUserProfileLanguageCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Null and Empty fail with the identical required message, so a caller cannot tell the two
        // cases apart from the text alone.
        RuleFor(x => x.Id).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]))
            .NotEqual(UserProfileLanguageId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]));

        RuleFor(x => x.UserId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
         .NotEqual(UserId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));

        RuleFor(x => x.UserProfileId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
         .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.LanguageId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageId"]))
          .NotEqual(LanguageId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageId"]));

        RuleFor(x => x.LanguageLevelId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageLevelId"]))
        .NotEqual(LanguageLevelId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["LanguageLevelId"]));
    }
}
