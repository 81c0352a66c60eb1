/*
 * Validates an AddUserProfileExperienceCommand field by field. Each failure message is a localized
 * template filled with the localized field name and, for length rules, the limit. Because
 * string.Format runs in the constructor, the message text is fixed in the culture active when the
 * validator is built.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Shared.Ids;
using IAM.Shared;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileExperienceCommandValidator : AbstractValidator<AddUserProfileExperienceCommand>
{
    public AddUserProfileExperienceCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Null and Empty ids give the same "required" message, so a caller can't tell them apart.
        RuleFor(x => x.UserProfileId)
            .NotNull().WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.UserProfileId]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.UserProfileId]));

        RuleFor(x => x.JobLocationId)
            .NotNull().WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.JobLocationId]))
            .NotEqual(JobLocationId.Empty).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.JobLocationId]));

        // Accepted lengths are 3 to 50 inclusive: "AB" fails the minimum rule. A null value fails
        // only NotNull, because FluentValidation's length rules pass on null.
        RuleFor(x => x.Employer)
            .NotNull().WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.Employer]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooSmall],
                sharedLocalizer[SharedResourceKeys.Employer], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooLong],
                sharedLocalizer[SharedResourceKeys.Employer], 50));

        RuleFor(x => x.JobTitle)
            .NotNull().WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.JobTitle]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooSmall],
                sharedLocalizer[SharedResourceKeys.JobTitle], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooLong],
                sharedLocalizer[SharedResourceKeys.JobTitle], 50));

        RuleFor(x => x.StartDate)
            .NotNull().WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                sharedLocalizer[SharedResourceKeys.StartDate]));

        // An end date is required only when StillWorking is null or false. The When here guards
        // only NotNull, so GreaterThan still runs but passes on a null EndDate. The comparison is
        // strict, so an end date equal to the start date fails.
        RuleFor(x => x.EndDate)
            .NotNull().When(s => s.StillWorking is null || s.StillWorking.Value == false)
                .WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsRequired],
                    sharedLocalizer[SharedResourceKeys.EndDate]))
            .GreaterThan(s => s.StartDate).WithMessage(string.Format(sharedLocalizer["{0}Invalid"],
                sharedLocalizer[SharedResourceKeys.EndDate]));

        // The description is optional: a null or empty value skips both rules. Any other value
        // must be 3 to 200 characters long.
        RuleFor(x => x.JobDescription)
            .MinimumLength(3).When(x => !string.IsNullOrEmpty(x.JobDescription))
                .WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooSmall],
                    sharedLocalizer[SharedResourceKeys.JobDescription], 3))
            .MaximumLength(200).When(x => !string.IsNullOrEmpty(x.JobDescription))
            .WithMessage(string.Format(sharedLocalizer[SharedResourceKeys.IsTooLong],
                sharedLocalizer[SharedResourceKeys.JobDescription], 200));
    }
}
