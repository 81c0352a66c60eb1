/*
 * Requires a non-null Name of 3 to 150 characters, with a localized message for each rule. For
 * example, "ab" fails as IsTooShort and a 151-character name fails as IsTooLong.
 */
using FluentValidation;
using IAM.Application.Commands.JobLocations.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.JobLocations.Validations;

public class CreateJobLocationCommandValidator : AbstractValidator<CreateJobLocationCommand>
{
    public CreateJobLocationCommandValidator(IStringLocalizer<CreateJobLocationCommand> localizer)
    {
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"])
            ;
    }
}
