/*
 * Checks a project delete command before it is handled: Id, UserId and UserProfileId must each be
 * non-null and not equal to their id type's Empty value. Each property is its own rule, so one
 * validation can report failures for several ids at once.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class DeleteUserProfileProjectCommandValidator : AbstractValidator<DeleteUserProfileProjectCommand>
{
    public DeleteUserProfileProjectCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Id is compared with UserProfileProjectId.Empty, so it must hold a project id, not a
        // profile id.
        RuleFor(x => x.Id).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]))
            .NotEqual(UserProfileProjectId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]));

        RuleFor(x => x.UserId).NotNull().WithMessage(
            string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            .NotEqual(UserId.Empty).WithMessage(
                string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));

        RuleFor(x => x.UserProfileId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
    }
}
