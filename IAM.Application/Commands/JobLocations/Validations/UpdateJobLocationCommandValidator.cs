/*
 * Validates an update by applying the delete validator's Id rule and the create validator's Name
 * rule. The Id must be non-null and not Empty, and Name must be non-null and 3 to 150 characters
 * long.
 */
using FluentValidation;
using IAM.Application.Commands.JobLocations.Commands;
using IAM.Application.Interfaces;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.JobLocations.Validations;


public class UpdateJobLocationCommandValidator : AbstractValidator<UpdateJobLocationCommand>
{
    public UpdateJobLocationCommandValidator(IStringLocalizer<UpdateJobLocationCommand> localizer)
    {
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(JobLocationId.Empty).WithMessage(localizer["IsRequired"]);
        // A null Name reports only IsRequired, because the length rules skip null values.
        RuleFor(x => x.Name).NotNull().WithMessage(localizer["IsRequired"])
            .MinimumLength(3).WithMessage(localizer["IsTooShort"])
            .MaximumLength(150).WithMessage(localizer["IsTooLong"])
            ;
    }
}
