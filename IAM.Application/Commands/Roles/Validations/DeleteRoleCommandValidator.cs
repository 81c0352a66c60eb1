/*
 * Validates a role-deletion command: Id must be neither null nor RoleId.Empty, and both cases
 * report the same localized IsRequired message.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Roles.Commands;
using IAM.Shared.Ids;

namespace IAM.Application.Commands.Roles.Validations
{
    public class DeleteRoleCommandValidator : AbstractValidator<DeleteRoleCommand>
    {
        public DeleteRoleCommandValidator(IStringLocalizer<DeleteRoleCommand> localizer)
        {
            RuleFor(x => x.Id)
                .NotNull().WithMessage(localizer["IsRequired"])
                .NotEqual(RoleId.Empty).WithMessage(localizer["IsRequired"]);
        }
    }
}
