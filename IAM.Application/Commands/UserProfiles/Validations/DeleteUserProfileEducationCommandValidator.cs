/*
 * Validates a command that deletes one education entry from a user profile. The entry Id and its
 * owning UserProfileId must both be present and must differ from their Empty values, and each
 * failure yields the localized required message for that field.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class DeleteUserProfileEducationCommandValidator : AbstractValidator<DeleteUserProfileEducationCommand>
{
    public DeleteUserProfileEducationCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Null and UserProfileEducationId.Empty produce the same message, so a caller cannot tell
        // them apart from the text.
        RuleFor(x => x.Id)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["Id"]))
            .NotEqual(UserProfileEducationId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["Id"]));

        // The parent profile id is checked separately, so a valid entry Id with an empty profile
        // id still fails.
        RuleFor(x => x.UserProfileId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],sharedLocalizer["UserProfileId"]));
    }
}
