/*
 * Validates only UserProfileId on an avatar-setting command, failing when it is null or equals
 * UserProfileId.Empty. Any other property passes unchecked.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class SetUserProfileAvatarCommandValidator : AbstractValidator<SetUserProfileAvatarCommand>
{
    public SetUserProfileAvatarCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Both checks share one message, formatted once when the validator is constructed.
        RuleFor(x => x.UserProfileId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
                sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
                sharedLocalizer["UserProfileId"]));
    }
}
