/*
 * Rejects a delete command whose Id is null or equal to JobLocationId.Empty, and reports both
 * cases with the same localized IsRequired message.
 */
using FluentValidation;
using IAM.Application.Commands.JobLocations.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.JobLocations.Validations;

public class DeleteJobLocationCommandValidator: AbstractValidator<DeleteJobLocationCommand>
{
    public DeleteJobLocationCommandValidator(IStringLocalizer<DeleteJobLocationCommand> localizer)
    {
        RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(JobLocationId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
