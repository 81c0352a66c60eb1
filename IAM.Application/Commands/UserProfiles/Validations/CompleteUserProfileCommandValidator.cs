/*
 * Validates a CompleteUserProfileCommand with FluentValidation: the nationality id must be set and
 * must not equal NationalityId.Empty, and each of the six name fields, three plain and three with
 * the En suffix, must be non-null and 2 to 50 characters long. Each failure message formats a
 * localized template with the localized field name, so the text names the field that failed.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class CompleteUserProfileCommandValidator : AbstractValidator<CompleteUserProfileCommand>
{
    /// <summary>
    /// All messages are formatted once, here, when the validator is constructed, so they use the
    /// culture current at construction rather than at validation. If a key has no resource, the
    /// localizer returns the key itself, so "{0}IsRequired" formatted with "FirstName" still yields
    /// FirstNameIsRequired.
    /// </summary>
    public CompleteUserProfileCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // NotNull and NotEqual share one required message, so the text reads the same for an
        // absent id and for NationalityId.Empty.
        RuleFor(x => x.NationalityId)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalityId"]))
            .NotEqual(NationalityId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["NationalityId"]));
        
        // Both length bounds are inclusive and count string characters: "A" fails with the
        // too-small message showing 2, "Al" passes, and a 51-character name fails with the
        // too-long message showing 50. FluentValidation's length checks let null through, so a
        // null name gets only the required message, while an empty string passes NotNull and fails
        // only the minimum length.
        RuleFor(x => x.FirstName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstName"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FirstName"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FirstName"], 50));
        
        // This rule uses the same 2-to-50 bounds and message pattern as FirstName, keyed by
        // FatherName.
        RuleFor(x => x.FatherName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FatherName"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FatherName"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FatherName"], 50));
        
        RuleFor(x => x.FamilyName)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyName"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FamilyName"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FamilyName"], 50));
        
        // The En fields repeat the same bounds, and each has its own resource key, so their
        // messages name them separately from the plain fields.
        RuleFor(x => x.FirstNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FirstNameEn"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FirstNameEn"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FirstNameEn"], 50));
        
        RuleFor(x => x.FatherNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FatherNameEn"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FatherNameEn"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FatherNameEn"], 50));
        
        RuleFor(x => x.FamilyNameEn)
            .NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FamilyNameEn"]))
            .MinimumLength(2)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], 
                sharedLocalizer["FamilyNameEn"], 2))
            .MaximumLength(50)
            .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], 
                sharedLocalizer["FamilyNameEn"], 50));
    }
}
