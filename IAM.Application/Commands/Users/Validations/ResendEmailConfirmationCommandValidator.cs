/*
 * Checks the email of a resend-confirmation request with the same chain as registration: it is
 * required, must be 3 to 150 characters, and must have a single @ with text on both sides.
 * Messages are localized once, when the validator is constructed.
 */
using FluentValidation;
using IAM.Application.Commands.Users.Commands;
using IAM.Shared.Constants;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Users.Validations;


public class ResendEmailConfirmationCommandValidator : AbstractValidator<ResendEmailConfirmationCommand>
{
    public ResendEmailConfirmationCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        RuleFor(x => x.Email)
        .NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Email"]))
        .MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Email"], 3))
        .MaximumLength(150).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Email"], 150))
        .EmailAddress(FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["Email"]));
    }
}
