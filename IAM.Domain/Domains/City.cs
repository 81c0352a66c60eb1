/*
 * Holds a city that belongs to a region, with a primary name, an optional alternate name and an
 * active flag; the constructor gives each new instance a fresh CityId.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class City : IBaseEntity
{
    public City(RegionId regionId, string name, bool isActive = true, string? nameAlt = null)
    {
        Name = name;
        IsActive = isActive;
        RegionId = regionId;
        NameAlt = nameAlt;
        Id = CityId.New();
    }

    public CityId Id { get; set; }

    public RegionId RegionId { get; set; }
    public Region? Region { get; set; }

    public string Name { get; set; }
    public string? NameAlt { get; set; }

    public bool IsActive { get; set; }
}
