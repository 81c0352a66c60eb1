using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Carries a profile's guardian, mapped to and from UserProfileGuardian through BaseDto. The
/// entity's value objects, such as NationalId, EmailAddress and the mobile numbers, appear here as
/// strings, and its typed ids appear as Guids. Mobile2, RelationTypeId and CityId are optional.
/// </summary>
public class UserProfileGuardianDto : BaseDto<UserProfileGuardianDto, UserProfileGuardian>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public string FirstName { get; set; }
    public string FatherName { get; set; }
    public string FamilyName { get; set; }
    public string NationalId { get; set; }
    public string EmailAddress { get; set; }
    public string Mobile1 { get; set; }
    public string? Mobile2 { get; set; }
    public Guid? RelationTypeId { get; set; }
    public Guid NationalityId { get; set; }
    public Guid CountryId { get; set; }
    public Guid? CityId { get; set; }
}
