/*
 * Carries the Id of the country to change, plus the values the update handler copies onto it:
 * name, alternate name, IsActive and IsNational. IsNational is false unless given.
 */
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;
using IAM.Shared.Base;

namespace IAM.Application.Commands.Countries.Commands;

public class UpdateCountryCommand : ICommand<CountryId>
{
    public UpdateCountryCommand(CountryId id, string name, string nameAlt, bool isActive, bool isNational = false)
    {
        Id = id;
        Name = name;
        NameAlt = nameAlt;
        IsActive = isActive;
        IsNational = isNational;
    }
    public CountryId Id { get; set; }
    public string Name { get; set; }
    public string NameAlt { get; set; }
    public bool IsActive { get; set; }
    public bool IsNational { get; set; }
}
