/*
 * Carries the data for creating a country, which the handler maps through a CountryDto. IsNational
 * defaults to false, and the constructor leaves Id at its default.
 */
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;
using IAM.Shared.Base;

namespace IAM.Application.Commands.Countries.Commands;

public class CreateCountryCommand : ICommand<CountryId>
{
    public CreateCountryCommand(string name, string nameAlt, bool isActive, bool isNational = false)
    {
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
