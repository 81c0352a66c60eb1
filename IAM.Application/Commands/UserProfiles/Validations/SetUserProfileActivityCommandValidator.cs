/*
 * Requires an activity-setting command to carry a non-null, non-Empty profile id in Id and a
 * non-null, non-Empty UserId. No other property of the command is checked here.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class SetUserProfileActivityCommandValidator : AbstractValidator<SetUserProfileActivityCommand>
{
    public SetUserProfileActivityCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Id is compared with UserProfileId.Empty, and its messages name it UserProfileId to match
        // the id it holds.
        RuleFor(x => x.Id).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
                sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
                sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.UserId).NotNull().WithMessage(
            string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            .NotEqual(UserId.Empty).WithMessage(
                string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));
    }
}
