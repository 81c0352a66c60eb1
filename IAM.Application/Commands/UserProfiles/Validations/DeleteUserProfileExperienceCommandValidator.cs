/*
 * Checks a command that deletes one experience entry from a user profile. It requires a non-null
 * Id not equal to UserProfileExperienceId.Empty and a non-null UserProfileId not equal to
 * UserProfileId.Empty, and reports each failure with the localized "{0}IsRequired" text for that
 * field.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class DeleteUserProfileExperienceCommandValidator : AbstractValidator<DeleteUserProfileExperienceCommand>
{
    public DeleteUserProfileExperienceCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // The messages are built once, in the constructor, so their language follows the culture
        // current when the validator is created.
        RuleFor(x => x.Id)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["Id"]))
            .NotEqual(UserProfileExperienceId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["Id"]));

        // Each rule on its own adds a failure, so a command missing both ids reports two messages.
        RuleFor(x => x.UserProfileId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["UserProfileId"]));
    }
}
