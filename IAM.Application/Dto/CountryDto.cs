/*
 * Carries a country with its names and its active and national flags, mapped to and from Country
 * through BaseDto.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class CountryDto : BaseDto<CountryDto, Country>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsActive { get; set; }
    public bool IsNational { get; set; }
}
