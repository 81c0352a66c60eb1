/*
 * Checks a nationality-creation command with FluentValidation and reports failures with localized
 * "IsRequired", "IsTooShort" and "IsTooLong" messages; Name must be present and 3 to 150
 * characters long.
 */
using FluentValidation;
using IAM.Application.Commands.Nationalities.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Nationalities.Validations;

public class CreateNationalityCommandValidator : AbstractValidator<CreateNationalityCommand>
{
    public CreateNationalityCommandValidator(IStringLocalizer<CreateNationalityCommand> localizer)
    {
        RuleFor(x => x.Name)
            .NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);

        // NameAlt may be null, because FluentValidation's length rules pass null values; a
        // non-null value such as "AB" fails with IsTooShort.
        RuleFor(x => x.NameAlt)
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"]);
    }
}
