/*
 * Rejects a nationality-delete command whose Id is null or equals NationalityId.Empty, and reports
 * both cases with the same localized "IsRequired" message, so an unset Id reads as missing.
 */
using FluentValidation;
using IAM.Application.Commands.Nationalities.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.Nationalities.Validations;

public class DeleteNationalityCommandValidator : AbstractValidator<DeleteNationalityCommand>
{
    public DeleteNationalityCommandValidator(IStringLocalizer<DeleteNationalityCommand> localizer)
    {
        RuleFor(x => x.Id)
            .NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(NationalityId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
