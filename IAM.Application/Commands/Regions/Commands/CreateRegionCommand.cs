/*
 * Input for creating a region under a country; the command's result type is RegionId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Regions.Commands;

public class CreateRegionCommand : ICommand<RegionId>
{
    public CreateRegionCommand(CountryId countryId, string name, string nameAlt, bool isActive )
    {
        CountryId = countryId;
        Name = name;
        NameAlt = nameAlt;
        IsActive = isActive;
    }

    /// <summary>
    /// Not set by the constructor, so it stays at its default unless a caller assigns it.
    /// </summary>
    public RegionId Id { get; set; }
    public CountryId CountryId { get; set; }
    public string Name { get; set; }
    public string NameAlt { get; set; }
    public bool IsActive { get; set; }
}
