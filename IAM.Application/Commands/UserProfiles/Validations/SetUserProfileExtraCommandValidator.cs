/*
 * Checks a command that sets one extra key/value entry on a user profile: the profile id must be
 * set and not empty, and the key and value must be non-null strings within fixed length bounds.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class SetUserProfileExtraCommandValidator : AbstractValidator<SetUserProfileExtraCommand>
{
    /// <summary>
    /// Messages are formatted once here, so they use the culture current when the validator is
    /// built, not when it runs.
    /// </summary>
    public SetUserProfileExtraCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // An empty id reports the same "is required" message as a null one.
        RuleFor(x => x.UserProfileId)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
        // Key length must be 3 to 50 inclusive: "ab" fails, 50 characters pass.
        RuleFor(x => x.Key)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Key"]))
            .MinimumLength(3)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["Key"], 3))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["Key"], 50));
        // Value allows 1 to 100 characters, so an empty string fails.
        RuleFor(x => x.Value)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Value"]))
            .MinimumLength(1)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["Value"], 1))
            .MaximumLength(100)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["Value"], 100));
    }
}
