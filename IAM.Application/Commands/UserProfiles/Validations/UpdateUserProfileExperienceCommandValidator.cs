/*
 * Checks a request to update one user-profile experience entry. The four ids must be present and
 * not their Empty value, employer and job title must be 3 to 50 characters, and a start date is
 * required. An end date is required unless the person is still working, and it must come after the
 * start date. Each message is a localized template filled by string.Format once, in the
 * constructor, so its text follows the localizer's culture at that moment.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class UpdateUserProfileExperienceCommandValidator : AbstractValidator<UpdateUserProfileExperienceCommand>
{
    public UpdateUserProfileExperienceCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Each id is checked twice: NotNull catches a missing id and NotEqual catches a present
        // but Empty one, and both report the same required message.
        RuleFor(x => x.Id)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileExperienceId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.UserId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            .NotEqual(UserId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));

        RuleFor(x => x.UserProfileId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.JobLocationId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["JobLocationId"]))
            .NotEqual(JobLocationId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["JobLocationId"]));

        // Both limits are inclusive, so "Abc" passes and a 51-character name fails; the numbers
        // passed into the messages repeat these limits and must change with them.
        RuleFor(x => x.Employer)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Employer"]))
            .MinimumLength(3)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Employer"], 3))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Employer"], 50));

        RuleFor(x => x.JobTitle)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["JobTitle"]))
            .MinimumLength(3)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["JobTitle"], 3))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["JobTitle"], 50));

        RuleFor(x => x.StartDate)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["StartDate"]));

        // When guards only the NotNull before it, so a missing end date is accepted when
        // StillWorking is true; GreaterThan still runs, so an end date equal to the start date
        // fails.
        RuleFor(x => x.EndDate)
            .NotNull()
            .When(s => s.StillWorking is not true)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EndDate"]))
            .GreaterThan(s => s.StartDate)
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["EndDate"]));
    }
}
