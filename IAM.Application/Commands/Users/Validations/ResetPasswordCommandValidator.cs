/*
 * Checks a password reset request with three rule chains. The national id must be present and pass
 * NationalIdCheck, a code must be supplied, and the new password must be 3 to 150 characters and
 * match the complexity pattern. Messages are formatted from localized templates once, in the
 * constructor.
 */
using FluentValidation;
using IAM.Application.Commands.Users.Commands;
using IAM.Shared.Constants;
using IAM.Shared.Extensions;
using Microsoft.Extensions.Localization;
using System.Text.RegularExpressions;

namespace IAM.Application.Commands.Users.Validations;

public class ResetPasswordCommandValidator : AbstractValidator<ResetPasswordCommand>
{
    public ResetPasswordCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // NationalId is read through Value. ApplyConditionTo.CurrentValidator limits the When
        // condition to the Must check alone, so a null id skips that check and reports only the
        // NotNull message instead of failing on Value.
        RuleFor(x => x.NationalId)
        .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalId"]))
            .Must(s => s.Value.NationalIdCheck() != NationIdType.Invalid).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["NationalId"]))
            .When(x => x.NationalId != null, ApplyConditionTo.CurrentValidator);

        RuleFor(x => x.Code)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Code"]));

        RuleFor(x => x.Password)
            .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Password"]))
            .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Password"], 3))
            .MaximumLength(150).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Password"], 150))
            .Must(ValidateComplexPassword).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Password"]));
    }


    private bool ValidateComplexPassword(string password)
    {
        // Regex pattern to match a password with at least 8 characters, one uppercase letter, one lowercase letter, one number, and one special character
        var regex = new Regex(@"^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[#?!@$%^&*-]).{8,}$");
        // The null check short-circuits so that IsMatch, which throws on null, is never called
        // with a missing password.
        return password != null && regex.IsMatch(password);
    }
}
