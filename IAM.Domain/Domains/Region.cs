/*
 * Region entity that belongs to a country through CountryId and groups cities. The constructor
 * fills the scalar fields and a new RegionId, and leaves the Country and Cities navigations unset.
 */
using IAM.Shared.Domain;
using IAM.Shared.Base;
using System.Collections.Generic;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class Region : IBaseEntity
{
    public RegionId Id { get; set; }
    public CountryId CountryId { get; set; }
    public Country Country { get; set; }
    public string  Name { get; set; }
    public string NameAlt { get; set; }
    public bool IsActive { get; set; }
    public ICollection<City> Cities { get; set; }

    /// <summary>
    /// Unlike nationalities and relation types, a region starts active unless the caller says
    /// otherwise.
    /// </summary>
    public Region(CountryId countryId, string name ,bool isActive=true,string nameAlt=null)
    {
        Name = name;
        IsActive = isActive;
        CountryId = countryId;
        NameAlt = nameAlt;
        Id = RegionId.New();
    }
}
