/*
 * Rejects a project-type delete command whose Id is null or equals ProjectTypeId.Empty, and
 * reports both cases with the same localized "IsRequired" message, so an unset Id reads as
 * missing.
 */
using FluentValidation;
using IAM.Application.Commands.ProjectTypes.Commands;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.ProjectTypes.Validations;

public class DeleteProjectTypeCommandValidator : AbstractValidator<DeleteProjectTypeCommand>
{
    public DeleteProjectTypeCommandValidator(IStringLocalizer<DeleteProjectTypeCommand> localizer)
    {
        RuleFor(x => x.Id)
            .NotNull().WithMessage(localizer["IsRequired"])
            .NotEqual(ProjectTypeId.Empty).WithMessage(localizer["IsRequired"]);
    }
}
