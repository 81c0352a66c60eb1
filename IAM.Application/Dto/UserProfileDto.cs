using IAM.Domain.Domains;
using IAM.Shared.Models;

namespace IAM.Application.Dto;

/// <summary>
/// Carries a full user profile, mapped to and from UserProfile through BaseDto's Mapster calls.
/// Besides its scalar fields, it pairs each reference id with a nested DTO for the nationality,
/// country, region, city, relation type and guardian. It also holds lists of the profile's
/// educations, experiences, languages, projects, trainings and programming skills, plus a key-value
/// Extra list. These lists start empty when the DTO is constructed, so a new instance can be
/// enumerated without null checks.
/// </summary>
public class UserProfileDto : BaseDto<UserProfileDto, UserProfile>
{
    public Guid Id { get; set; }
    public string? Avatar { get; set; }
    public string UserId { get; set; }
    public UserIdentityDto User { get; set; }
    public string? FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }
    public string? FirstNameEn { get; set; }
    public string? FatherNameEn { get; set; }
    public string? FamilyNameEn { get; set; }
    public string Gender { get; set; }
    public DateOnly? Birthdate { get; set; }
    public Guid? NationalityId { get; set; }
    public NationalityDto Nationality { get; set; }
    public string NationalId { get; set; }
    public string Mobile { get; set; }
    public bool IsPublic { get; set; }
    public bool IsActive { get; set; }
    public Guid? CountryId { get; set; }
    public CountryDto Country { get; set; }
    public Guid? RegionId { get; set; }
    public RegionDto Region { get; set; }
    public Guid? CityId { get; set; }
    public CityDto City { get; set; }
    public Guid? RelationTypeId { get; set; }
    public RelationTypeDto RelationType { get; set; }
    public Guid? UserProfileGuardianId { get; set; }
    public UserProfileGuardianDto UserProfileGuardian { get; set; }
    public string? UserGuardianId { get; set; }
    /// <summary>
    /// Extra holds additional key-value data beside the fixed fields, and starts as an empty list.
    /// </summary>
    public List<KeyValueDictionary> Extra { get; set; } = new();
    public List<UserProfileEducationDto> UserProfileEducations { get; set; } = new();
    public List<UserProfileExperienceDto> UserProfileExperiences { get; set; } = new();
    public List<UserProfileLanguageDto> UserProfileLanguages { get; set; } = new();
    public List<UserProfileProjectDto> UserProfileProjects { get; set; } = new();
    public List<UserProfileTrainingDto> UserProfileTrainings { get; set; } = new();
    public List<UserProfileProgrammingSkillDto> UserProfileProgrammingSkills { get; set; } = new();
    /// <summary>
    /// The profile status is a nested DTO and has no initializer, so it stays null until it is set
    /// or mapped.
    /// </summary>
    public ProfileStatusDto ProfileStatus { get; set; }
}
