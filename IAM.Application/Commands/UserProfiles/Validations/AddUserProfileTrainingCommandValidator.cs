/*
 * Validates an AddUserProfileTrainingCommand: the profile id must be set, the trainer and name
 * must be 3 to 50 characters, and the dates must form an ordered range that starts in the past.
 * Messages are localized once, in the constructor.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileTrainingCommandValidator : AbstractValidator<AddUserProfileTrainingCommand>
{
    public AddUserProfileTrainingCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        RuleFor(x => x.UserProfileId)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.Trainer)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Trainer"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Trainer"], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Trainer"], 50));

        RuleFor(x => x.Name)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Name"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Name"], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Name"], 50));

        // The Must lambda reads DateTime.Today each time validation runs, so the comparison uses
        // the local date at that moment. The comparison is strict, so a start date equal to today
        // fails.
        RuleFor(x => x.StartDate)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["StartDate"]))
            .Must(s => s < DateOnly.FromDateTime(DateTime.Today)).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["StartDate"]));
        // GreaterThan compares against the same command's StartDate, so an end on the same day as
        // the start fails. Only the start is tied to today, so the end date may lie in the future.
        RuleFor(x => x.EndDate)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EndDate"]))
            .GreaterThan(s => s.StartDate).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["EndDate"]));
    }
}
