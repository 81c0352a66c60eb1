/*
 * Checks a RegisterUserCommand with one FluentValidation rule chain per field: first name,
 * national id, email, password, phone number and birth date. Each failure message is built in the
 * constructor from a localized template and a localized field name, so the texts follow the
 * culture in effect when the validator is constructed. Password, mobile and birth-date checks call
 * the private predicates below. The national id check relies on the NationalIdCheck extension.
 */
using FluentValidation;
using IAM.Application.Commands.Users.Commands;
using IAM.Shared.Constants;
using IAM.Shared.Extensions;
using Microsoft.Extensions.Localization;
using System.Text.RegularExpressions;

namespace IAM.Application.Commands.Users.Validations;

public class RegisterUserCommandValidator : AbstractValidator<RegisterUserCommand>
{
    public RegisterUserCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // The pattern allows only characters in the Unicode Arabic block (U+0600 to U+06FF) and
        // whitespace, so a Latin-script name fails even when it is 3 to 50 characters long.
        RuleFor(x => x.FirstName)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstName"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["FirstName"], 3))
            .MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["FirstName"], 50))
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstName"]))
            .Matches(@"^[\u0600-\u06FF\s]+$").WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["FirstName"]));

        // Minimum and maximum length are both 10, so exactly ten characters are required; any
        // NationalIdCheck result other than NationIdType.Invalid is accepted.
        RuleFor(x => x.NationalId)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalId"]))
            .MinimumLength(10).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["NationalId"], 10))
            .MaximumLength(10).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["NationalId"], 10))
            .Must(s => s.NationalIdCheck() != NationIdType.Invalid).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["NationalId"]))
            .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["NationalId"]));

        // AspNetCoreCompatible mode only requires a single @ that is neither the first nor the
        // last character.
        RuleFor(x => x.Email)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Email"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Email"], 3))
            .MaximumLength(150).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Email"], 150))
            .EmailAddress(FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Email"]));

        RuleFor(x => x.Password)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Password"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Password"], 3))
            .MaximumLength(150).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Password"], 150))
            .Must(ValidateComplexPassword).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Password"]));

        RuleFor(x => x.PhoneNumber)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Mobile"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Mobile"], 3))
            .MaximumLength(20).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Mobile"], 20))
            .Must(ValidateMobileNumber).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Mobile"]));

        RuleFor(x => x.BirthDate)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["BirthDate"]))
            .Must(BeAtLeastTenYearsOld).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["BirthDate"]));

    }

    /// <summary>
    /// Blank input is rejected before FixMobileNumber runs. The normalized number must then be
    /// exactly 12 characters, starting with 9665 and then 0, 1 or 3 through 9. For example,
    /// 966551234567 passes, while 966521234567 fails on its fifth digit.
    /// </summary>
    private bool ValidateMobileNumber(string mobile)
    {
        if (string.IsNullOrWhiteSpace(mobile) || string.IsNullOrEmpty(mobile))
            return false;

        mobile = mobile.FixMobileNumber();

        return mobile.Length == 12 && (
            mobile.StartsWith("96650") || mobile.StartsWith("96651") || mobile.StartsWith("96653") || mobile.StartsWith("96654") ||
            mobile.StartsWith("96655") || mobile.StartsWith("96656") || mobile.StartsWith("96657") || mobile.StartsWith("96658") ||
            mobile.StartsWith("96659")
            );
    }

    private bool ValidateComplexPassword(string password)
    {
        // Regex pattern to match a password with at least 8 characters, one uppercase letter, one lowercase letter, one number, and one special character
        var regex = new Regex(@"^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[#?!@$%^&*-]).{8,}$");
        // The null guard matters because Regex.IsMatch throws ArgumentNullException on null.
        return password != null && regex.IsMatch(password);
    }

    /// <summary>
    /// Computes whole years from the local date: it takes the difference between the years, then
    /// subtracts one if this year's birthday has not come yet. For example, with today on 1 March
    /// and a birthday on 15 June six years earlier, the difference is 6, but 15 June is after 1
    /// March, so the age is 5.
    /// </summary>
    private bool BeAtLeastTenYearsOld(DateOnly dateOfBirth)
    {
        var today = DateTime.Today;
        var age = today.Year - dateOfBirth.Year;
        if (dateOfBirth > DateOnly.FromDateTime(today.AddYears(-age)))
            age--;

        return age >= 6;
    }
}
