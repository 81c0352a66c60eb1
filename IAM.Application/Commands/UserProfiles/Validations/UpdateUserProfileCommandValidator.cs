/*
 * Checks an UpdateUserProfileCommand with FluentValidation rules that the constructor builds once.
 * Each name part, in Arabic and in English, must be present, match a pattern and fall within a
 * length range. The ids and gender must be present and valid. Several rules depend on whether the
 * command's Id equals the profile id of the user making the request, on the command's own flags
 * (IsSaudiMother, Health_HasProblem) or on its country. Messages are localized SharedResource
 * format strings with the localized field name inserted.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Domain.Domains;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Resources;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

/// <summary>
/// Validation failures are reported per property, with the message attached to whichever validator
/// in the chain failed.
/// </summary>
public class UpdateUserProfileCommandValidator : AbstractValidator<UpdateUserProfileCommand>
{
    /// <summary>
    /// Needs an active request, because the user's profile id is read here. Messages are formatted
    /// immediately, in the culture current when this constructor runs, not when Validate is called.
    /// </summary>
    public UpdateUserProfileCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer, IHttpContextAccessor httpContextAccessor)
    {
        // If HttpContext is null this line throws, so the validator cannot be built outside a
        // request. The value is captured once and then compared against the command's Id in the
        // When conditions below.
        var mainProfileId = httpContextAccessor.HttpContext.User.GetUserProfileId();
        // In FluentValidation, WithMessage sets the text only for the validator directly before
        // it. Here the localized text belongs to NotEqual(UserId.Empty), while NotNull keeps the
        // library's default message.
        RuleFor(x => x.UserId)
            .NotNull()
            .NotEqual(UserId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));
        // The steps run in order: NotNull, the Arabic-only pattern, then minimum and maximum
        // length. Each step reports its own localized message, for example FirstName with
        // UserProfileFirstNameMinChar for the too-short case.
        RuleFor(x => x.FirstName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstName"]))
            .Matches(ValidationConstants.ArabicCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstName"]))
            .MinimumLength(ValidationConstants.UserProfileFirstNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FirstName"], ValidationConstants.UserProfileFirstNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFirstNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FirstName"], ValidationConstants.UserProfileFirstNameMaxChar));

        RuleFor(x => x.FatherName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FatherName"]))
            .Matches(ValidationConstants.ArabicCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FatherName"]))
            .MinimumLength(ValidationConstants.UserProfileFatherNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FatherName"], ValidationConstants.UserProfileFatherNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFatherNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FatherName"], ValidationConstants.UserProfileFatherNameMaxChar));

        RuleFor(x => x.FamilyName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyName"]))
            .Matches(ValidationConstants.ArabicCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FamilyName"]))
            .MinimumLength(ValidationConstants.UserProfileFamilyNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FamilyName"], ValidationConstants.UserProfileFamilyNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFamilyNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FamilyName"], ValidationConstants.UserProfileFamilyNameMaxChar));

        // The three English name rules mirror the Arabic ones but match against
        // EnglishCharsAndSpaceOnlyRegex and use the En length limits.
        RuleFor(x => x.FirstNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstNameEn"]))
            .Matches(ValidationConstants.EnglishCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFirstNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FirstNameEn"], ValidationConstants.UserProfileFirstNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFirstNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FirstNameEn"], ValidationConstants.UserProfileFirstNameEnMaxChar));

        RuleFor(x => x.FatherNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FatherNameEn"]))
            .Matches(ValidationConstants.EnglishCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FatherNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFatherNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FatherNameEn"], ValidationConstants.UserProfileFatherNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFatherNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FatherNameEn"], ValidationConstants.UserProfileFatherNameEnMaxChar));

        RuleFor(x => x.FamilyNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyNameEn"]))
            .Matches(ValidationConstants.EnglishCharsAndSpaceOnlyRegex).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FamilyNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFamilyNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FamilyNameEn"], ValidationConstants.UserProfileFamilyNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFamilyNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FamilyNameEn"], ValidationConstants.UserProfileFamilyNameEnMaxChar));

        // The localized "required" message is attached to IsInEnum, so a value outside the Gender
        // enum reports that text.
        RuleFor(x => x.Gender)
            .NotNull()
            .IsInEnum()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Gender"]));

        // By default, When applies to every validator before it in the chain. The first When
        // covers NotNull and NotEmpty, and the second covers all three checks, so none run when
        // the command edits the requester's own profile. The cutoff is three years before the
        // moment of construction, and LessThan is strict. A birthdate exactly three years back
        // fails, while one day earlier passes.
        RuleFor(x => x.Birthdate)
            .NotNull()
            .NotEmpty()
            .When(s => s.Id != mainProfileId)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Birthdate"]))
            .LessThan(DateOnly.FromDateTime(DateTime.Now.AddYears(-3))).When(s => s.Id != mainProfileId) //less than 3 years a go
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooYoung"], sharedLocalizer["Birthdate"]));

        RuleFor(x => x.NationalityId)
            .NotNull()
            .NotEqual(NationalityId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalityId"]));

        RuleFor(x => x.CountryId)
            .NotNull()
            .NotEqual(CountryId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]));
        // The When guards NotNull only, so NotNull runs just when CountryId equals
        // Country.SaudiArabia.Id. NotEqual(CityId.Empty) has no condition and runs for every
        // country. The relation-type rule that follows also applies only when Id differs from the
        // requester's profile id.
        RuleFor(x => x.CityId)
            .NotNull().When(s => s.CountryId == Country.SaudiArabia.Id)
            .NotEqual(CityId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CityId"]));

        //child validation
        RuleFor(x => x.RelationTypeId).NotEmpty().NotNull().NotEqual(RelationTypeId.Empty).When(s => s.Id != mainProfileId).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["RelationTypeId"]));
        // Both checks are skipped unless IsSaudiMother is true. In that case the id must be
        // non-empty, and whatever NationalIdCheck classifies as NationIdType.Invalid is rejected
        // with the IsNotValidNationalId message. The health-description rules below work the same
        // way and are gated on Health_HasProblem.
        RuleFor(x => x.MotherSaudiId).NotEmpty().NotNull().When(s => s.IsSaudiMother)
                .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["MotherSaudiId"]))
                .Must(s => s.NationalIdCheck() != NationIdType.Invalid).When(s => s.IsSaudiMother)
                .WithMessage(string.Format(sharedLocalizer["IsNotValidNationalId"]));

        //health study
        RuleFor(x => x.Health_ProblemDescription)
            .NotEmpty().NotNull().When(s => s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Health_ProblemDescription"]))
            .MinimumLength(ValidationConstants.UserHealthProblemDescriptionMinChar).When(s => s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Health_ProblemDescription"], ValidationConstants.UserHealthProblemDescriptionMinChar))
            .MaximumLength(ValidationConstants.UserHealthProblemDescriptionMaxChar).When(s => s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Health_ProblemDescription"], ValidationConstants.UserHealthProblemDescriptionMaxChar));
    }

    /// <summary>
    /// Registers no rules, so a validator built this way accepts every command.
    /// </summary>
    public UpdateUserProfileCommandValidator()
    {
    }

    /// <summary>
    /// Returns true only for a non-blank number that, after FixMobileNumber, is exactly 12
    /// characters long and starts with 9665 followed by one of the listed digits.
    /// </summary>
    private bool ValidateMobileNumber(string mobile)
    {
        // Both tests reject null and empty input, and IsNullOrWhiteSpace also rejects
        // whitespace-only input, so FixMobileNumber never receives these values.
        if (string.IsNullOrWhiteSpace(mobile) || string.IsNullOrEmpty(mobile))
        {
            return false;
        }

        // The length and prefix checks apply to the normalized string returned here, not to the
        // caller's raw input.
        mobile = mobile.FixMobileNumber();

        // For example, "966501234567" has 12 characters and starts with 96650, so it passes.
        // "966521234567" fails because 96652 is not among the listed prefixes, and "96650123456"
        // fails because it has only 11 characters.
        return mobile.Length == 12 && (mobile.StartsWith("96650") ||
                                       mobile.StartsWith("96651") ||
                                       mobile.StartsWith("96653") ||
                                       mobile.StartsWith("96654") ||
                                       mobile.StartsWith("96655") ||
                                       mobile.StartsWith("96656") ||
                                       mobile.StartsWith("96657") ||
                                       mobile.StartsWith("96658") ||
                                       mobile.StartsWith("96659"));
    }
}
