/*
 * Carries a city with its region id, two names and an active flag, mapped to and from City through
 * BaseDto.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class CityDto : BaseDto<CityDto, City>
{
    public Guid Id { get; set; }
    public Guid RegionId { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsActive { get; set; }
}
