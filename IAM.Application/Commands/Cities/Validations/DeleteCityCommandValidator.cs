/*
 * Rejects a DeleteCityCommand whose Id is null or equal to CityId.Empty, and reports both cases
 * with the localized IsRequired message.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.Cities.Commands;
using IAM.Shared.Ids;

namespace IAM.Application.Commands.Cities.Validations
{
    public class DeleteCityCommandValidator : AbstractValidator<DeleteCityCommand>
    {
        public DeleteCityCommandValidator(IStringLocalizer<DeleteCityCommand> localizer)
        {
            RuleFor(x => x.Id).NotNull().WithMessage(localizer["IsRequired"]).NotEqual(CityId.Empty).WithMessage(localizer["IsRequired"]);

        }
    }
}
