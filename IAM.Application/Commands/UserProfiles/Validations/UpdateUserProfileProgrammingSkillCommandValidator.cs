/*
 * Validates an update to a user profile's programming-skill entry with FluentValidation. Five
 * identifier rules reject null and each id type's Empty value with the localized "{0}IsRequired"
 * message. A sixth rule bounds the years of experience. All rules are registered in the
 * constructor, with their messages pre-formatted from the shared localizer.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;
public class UpdateUserProfileProgrammingSkillCommandValidator : AbstractValidator<UpdateUserProfileProgrammingSkillCommand>
{
    public UpdateUserProfileProgrammingSkillCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Id is compared with UserProfileProgrammingSkillId.Empty, the skill entry's own id type,
        // while the owning profile's id is checked separately through UserProfileId.
        RuleFor(x => x.Id).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]))
            .NotEqual(UserProfileProgrammingSkillId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]));

        RuleFor(x => x.UserId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
         .NotEqual(UserId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));

        RuleFor(x => x.UserProfileId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
         .NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

        RuleFor(x => x.TechnicalId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalId"]))
          .NotEqual(TechnicalId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalId"]));

        RuleFor(x => x.TechnicalLevelId).NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalLevelId"]))
        .NotEqual(TechnicalLevelId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["TechnicalLevelId"]));

        // InclusiveBetween keeps both ends, so 1 and 100 pass while 0 and 101 fail.
        RuleFor(x => x.Years)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Years"]))
            .InclusiveBetween(1, 100)
            .WithMessage(string.Format(sharedLocalizer["{0}ShouldBeBetween"] + "1 - 100", sharedLocalizer["Years"]));
    }
}
