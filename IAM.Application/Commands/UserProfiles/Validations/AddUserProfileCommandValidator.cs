/*
 * Validates an AddUserProfileCommand with FluentValidation by declaring one rule chain per
 * property in the constructor. Every failure message is built once there by formatting a localized
 * template with a localized field name, so one template key such as "{0}IsRequired" serves many
 * fields. Some checks depend on other fields of the same command: CityId on CountryId, NationalId
 * on NationalityId, and the health description on Health_HasProblem. Mobile numbers go through the
 * private ValidateMobileNumber, which normalizes with FixMobileNumber before checking length and
 * prefix.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Enums;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Resources;
using Microsoft.Extensions.Localization;


namespace IAM.Application.Commands.UserProfiles.Validations;

public class AddUserProfileCommandValidator : AbstractValidator<AddUserProfileCommand>
{
    /// <summary>
    /// All messages are formatted here through the localizer at construction time, so an instance
    /// keeps the texts that were resolved when it was built rather than looking them up on each
    /// validation.
    /// </summary>
    public AddUserProfileCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Each id is checked twice, for null and then against the type's Empty value, and both
        // failures use the same required message, so an unset id and an empty id look the same to
        // the caller.
        RuleFor(x => x.UserId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            .NotEqual(UserId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            ;

        RuleFor(x => x.NationalityId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalityId"]))
            .NotEqual(NationalityId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalityId"]));

        // The name must be non-empty, contain only characters from the two listed Unicode ranges
        // or spaces (at least one, because of the +), and fall between the minimum and maximum
        // lengths from ValidationConstants.
        RuleFor(x => x.FirstName)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstName"]))
            .Matches("^[\u0621-\u064A\u0660-\u0669 ]+$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstName"]))
            .MinimumLength(ValidationConstants.UserProfileFirstNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FirstName"], ValidationConstants.UserProfileFirstNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFirstNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FirstName"], ValidationConstants.UserProfileFirstNameMaxChar));

        // Follows the FirstName pattern, with its own length bounds.
        RuleFor(x => x.FatherName)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FatherName"]))
            .Matches("^[\u0621-\u064A\u0660-\u0669 ]+$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FatherName"]))
            .MinimumLength(ValidationConstants.UserProfileFatherNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FatherName"], ValidationConstants.UserProfileFatherNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFatherNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FatherName"], ValidationConstants.UserProfileFatherNameMaxChar));

        // Follows the FirstName pattern, with its own length bounds.
        RuleFor(x => x.FamilyName)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyName"]))
            .Matches("^[\u0621-\u064A\u0660-\u0669 ]+$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FamilyName"]))
            .MinimumLength(ValidationConstants.UserProfileFamilyNameMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FamilyName"], ValidationConstants.UserProfileFamilyNameMinChar))
            .MaximumLength(ValidationConstants.UserProfileFamilyNameMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FamilyName"], ValidationConstants.UserProfileFamilyNameMaxChar));

        // The pattern allows only A–Z, a–z and whitespace, so "Anne Marie" passes while "O'Neil"
        // or "José" fails; its * would also match an empty string, which is why NotEmpty is the
        // check that rejects a blank value.
        RuleFor(x => x.FirstNameEn)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstNameEn"]))
            .Matches("^[A-Za-z\\s]*$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFirstNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FirstNameEn"], ValidationConstants.UserProfileFirstNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFirstNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FirstNameEn"], ValidationConstants.UserProfileFirstNameEnMaxChar));

        // Follows the FirstNameEn pattern, with its own length bounds.
        RuleFor(x => x.FatherNameEn)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],  sharedLocalizer["FatherNameEn"]))
            .Matches("^[A-Za-z\\s]*$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FatherNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFatherNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FatherNameEn"], ValidationConstants.UserProfileFatherNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFatherNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FatherNameEn"], ValidationConstants.UserProfileFatherNameEnMaxChar));

        // Follows the FirstNameEn pattern, with its own length bounds.
        RuleFor(x => x.FamilyNameEn)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyNameEn"]))
            .Matches("^[A-Za-z\\s]*$")
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FamilyNameEn"]))
            .MinimumLength(ValidationConstants.UserProfileFamilyNameEnMinChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["FamilyNameEn"], ValidationConstants.UserProfileFamilyNameEnMinChar))
            .MaximumLength(ValidationConstants.UserProfileFamilyNameEnMaxChar)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["FamilyNameEn"], ValidationConstants.UserProfileFamilyNameEnMaxChar));
        

        // The custom check receives the value as typed; ValidateMobileNumber normalizes only its
        // local copy, so validation does not change the command's Mobile.
        RuleFor(x => x.Mobile)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Mobile"]))
            .Must(s => ValidateMobileNumber(s))
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Mobile"]));

        // The NotEqual check catches a CountryId that is present but equal to CountryId.Empty.
        RuleFor(x => x.CountryId)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]))
            .NotEqual(CountryId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]));

        // A When with default scope applies to every validator before it in the chain, so NotEmpty
        // runs only when CountryId equals Country.SaudiArabia.Id, while the NotEqual(CityId.Empty)
        // after it runs for every country.
        RuleFor(x => x.CityId)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CityId"])).When(s => s.CountryId == IAM.Domain.Domains.Country.SaudiArabia.Id)
            .NotEqual(CityId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CityId"]));

        // The cutoff is computed once, from local time, when the validator is constructed; because
        // LessThan is strict, a birthdate exactly three years before that moment fails with the
        // too-young message.
        RuleFor(x => x.Birthdate)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Birthdate"]))
            .LessThan(System.DateOnly.FromDateTime(DateTime.Now.AddYears(-3)))
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooYoung"], sharedLocalizer["Birthdate"]));

        // IsInEnum rejects numeric values that are not defined members of the enum, such as an
        // out-of-range integer cast to the enum type.
        RuleFor(x => x.Gender)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Gender"]))
            .IsInEnum()
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Gender"]));
        
        // The first Must rejects any value that NationalIdCheck classifies as Invalid, whatever
        // the nationality. The next two are scoped with ApplyConditionTo.CurrentValidator, so
        // exactly one of them runs: Saudi nationality requires the Saudi id type, and any other
        // nationality requires the NonSaudi type.
        RuleFor(x => x.NationalId)
            .NotEmpty()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalId"]))
            .Must(s => s.NationalIdCheck() != NationIdType.Invalid)
            .Must(s => s.NationalIdCheck() == NationIdType.Saudi).When(s => s.NationalityId == IAM.Domain.Domains.Nationality.SaudiArabia.Id, ApplyConditionTo.CurrentValidator)
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["NationalId"]))
            .Must(s => s.NationalIdCheck() == NationIdType.NonSaudi).When(s => s.NationalityId != IAM.Domain.Domains.Nationality.SaudiArabia.Id, ApplyConditionTo.CurrentValidator)
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["NationalId"]));
               
        // Each When has the same condition and covers the validators before it, so all three
        // checks run only when Health_HasProblem is true; otherwise any description, including
        // null, passes. With the flag set, a one-character text fails the 2 minimum and a
        // 101-character text fails the 100 maximum.
        RuleFor(x => x.Health_ProblemDescription)
            .NotEmpty().When(s=> s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Health_ProblemDescription"]))
            .MinimumLength(2).When(s=> s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
                sharedLocalizer["Health_ProblemDescription"], 2))
            .MaximumLength(100).When(s=> s.Health_HasProblem).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
                sharedLocalizer["Health_ProblemDescription"], 100));

    }

    /// <summary>
    /// Returns false instead of calling FixMobileNumber on a null or blank value, so the Must in
    /// the Mobile rule fails normally for empty input.
    /// </summary>
    private bool ValidateMobileNumber(string mobile)
    {
        if (string.IsNullOrWhiteSpace(mobile) || string.IsNullOrEmpty(mobile))
        {
            return false;
        }

        // Normalization happens before the length test, so the 12-character rule applies to the
        // normalized form and not to the raw input.
        mobile = mobile.FixMobileNumber();

        // Accepts only a 12-character result that starts with one of the nine listed
        // five-character prefixes; for example, a 12-character value starting "96655" passes,
        // while one starting "96652" fails because that prefix is not listed.
        return mobile.Length == 12 && (mobile.StartsWith("96650") || mobile.StartsWith("96651") || mobile.StartsWith("96653") || mobile.StartsWith("96654") || mobile.StartsWith("96655") || mobile.StartsWith("96656") || mobile.StartsWith("96657") || mobile.StartsWith("96658") || mobile.StartsWith("96659"));
       
    }
}
