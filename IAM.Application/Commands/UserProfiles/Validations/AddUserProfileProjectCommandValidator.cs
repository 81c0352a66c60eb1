/*
 * Validates an AddUserProfileProjectCommand before it is handled, with one rule chain per field:
 * required ids, bounded text lengths, a URL pattern and a team size range. Every message is built
 * with string.Format in the constructor, so its text is fixed to the localizer's culture at the
 * time the validator is created. Within a chain, later checks still run after an earlier one
 * fails, so one value can collect several messages.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileProjectCommandValidator : AbstractValidator<AddUserProfileProjectCommand>
{
    public AddUserProfileProjectCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // An empty id fails NotEqual with the same "IsRequired" message as null, so a caller sees
        // an empty id reported as missing.
        RuleFor(x => x.UserProfileId)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
        RuleFor(x => x.ProjectTypeId)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectTypeId"]))
            .NotEqual(ProjectTypeId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectTypeId"]));

        // FluentValidation's length checks pass on null, so a null name reports only the required
        // message, while "ab" fails MinimumLength(3) and a 51-character name fails
        // MaximumLength(50).
        RuleFor(x => x.ProjectName)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectName"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["ProjectName"], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["ProjectName"], 50));

        RuleFor(x => x.Sector)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Sector"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Sector"], 3));

        // Matches is not anchored, so the pattern only needs to occur somewhere in the value: up
        // to 256 host-like characters, a dot, 1 to 6 alphanumeric or parenthesis characters, a
        // word boundary, then any path characters. For example, "example.com" passes.
        RuleFor(x => x.ProjectUrl).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectUrl"]))
            .Matches("[-a-zA-Z0-9@:%._\\+~#=]{1,256}\\.[a-zA-Z0-9()]{1,6}\\b([-a-zA-Z0-9()@:%_\\+.~#?&//=]*)").WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["ProjectUrl"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["ProjectUrl"], 3))
            .MaximumLength(100).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["ProjectUrl"], 100));

        RuleFor(x => x.ProjectTechnical).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectTechnical"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["ProjectTechnical"], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["ProjectTechnical"], 50));

        RuleFor(x => x.ProjectDescription).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["ProjectDescription"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["ProjectDescription"], 3))
            .MaximumLength(200).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["ProjectDescription"], 200));

        // The "1 - 100" range text is appended to the localized template before formatting, so
        // only {0} in the template takes the field name. InclusiveBetween accepts 1 and 100 and
        // rejects 0 and 101.
        RuleFor(x => x.TeamMembersCount).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TeamMembersCount"]))
            .InclusiveBetween(1,100).WithMessage(string.Format(sharedLocalizer["{0}ShouldBeBetween"].Value + "1 - 100", sharedLocalizer["TeamMembersCount"]));
    }
}
