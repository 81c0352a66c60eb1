/*
 * Rejects a DeleteCountryCommand whose Id is null or equal to CountryId.Empty, giving the
 * localized IsRequired message in either case.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Countries.Commands;
using IAM.Shared.Ids;

namespace IAM.Application.Commands.Countries.Validations
{
    public class DeleteCountryCommandValidator : AbstractValidator<DeleteCountryCommand>
    {
        public DeleteCountryCommandValidator(IStringLocalizer<DeleteCountryCommand> localizer)
        {
            RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(CountryId.Empty).WithMessage(localizer["IsRequired"]);
        }
    }
}
