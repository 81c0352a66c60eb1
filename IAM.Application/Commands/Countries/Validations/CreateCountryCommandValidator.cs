/*
 * Validates a CreateCountryCommand. Name is required and must be 3 to 150 characters long, and
 * each failure uses a localized message.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Countries.Commands;



namespace IAM.Application.Commands.Countries.Validations;

public class CreateCountryCommandValidator : AbstractValidator<CreateCountryCommand>
{
    public CreateCountryCommandValidator(IStringLocalizer<CreateCountryCommand> localizer)
    {
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
        // NameAlt has no NotNull rule, and the length rules pass null, so it may be omitted; for
        // example, "Al" would still fail with IsTooShort.
        RuleFor(x => x.NameAlt).MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
