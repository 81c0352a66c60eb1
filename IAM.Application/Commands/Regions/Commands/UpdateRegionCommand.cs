/*
 * Input for changing an existing region: the constructor sets every property, including the target
 * Id and its country, and the command yields a RegionId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Regions.Commands;

public class UpdateRegionCommand : ICommand<RegionId>
{
    public UpdateRegionCommand(RegionId id , CountryId countryId ,string name, string nameAlt, bool isActive)
    {
        Id = id;
        Name = name;
        NameAlt = nameAlt;
		IsActive = isActive;
        CountryId = countryId;
	}

    public RegionId Id { get; set; }
    public string Name { get; set; }
    public string NameAlt { get; set; }
    public bool IsActive { get; set; }
    public CountryId CountryId { get; set; }
}
