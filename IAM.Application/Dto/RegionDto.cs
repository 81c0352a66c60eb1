/*
 * Data-transfer shape bound to Region, holding a region's names, active flag, its parent country
 * and its cities.
 */
using System.Linq.Expressions;
using IAM.Domain.Domains;
using IAM.Shared.Domain;

namespace IAM.Application.Dto;

public class RegionDto:BaseDto<RegionDto,Region>
{
    public Guid Id { get; set; }
    public Guid CountryId { get; set; }
    public CountryDto? Country { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// Nullable, so a region may come without its cities filled.
    /// </summary>
    public ICollection<CityDto>? Cities { get; set; }
}
