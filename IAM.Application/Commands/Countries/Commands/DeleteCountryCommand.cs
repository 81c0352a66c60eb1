/*
 * Carries only the Id of the country to delete, which its validator requires to be present and
 * non-empty.
 */
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;
using IAM.Shared.Base;

namespace IAM.Application.Commands.Countries.Commands;

public class DeleteCountryCommand : ICommand
{
    public DeleteCountryCommand(CountryId id)
    {
        Id = id;
    }
    public CountryId Id { get; set; }
}
