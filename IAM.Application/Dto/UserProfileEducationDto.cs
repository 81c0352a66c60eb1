using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Carries one education entry of a profile, mapped to and from UserProfileEducation. It holds an
/// optional EducationalEntityId alongside a free-text EducationalEntityOther. Grade comes with a
/// separate GradeOff value, and GraduationYear is nullable next to the StillStudying flag.
/// </summary>
public class UserProfileEducationDto : BaseDto<UserProfileEducationDto, UserProfileEducation>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public Guid EducationLevelId { get; set; }
    public Guid? CountryId { get; set; }
    public string College { get; set; }
    public Guid? EducationalEntityId { get; set; }
    public string EducationalEntityOther { get; set; }
    public string Speciality { get; set; }
    public decimal Grade { get; set; }
    public decimal GradeOff { get; set; }
    public int RegisterYear { get; set; }
    public bool StillStudying { get; set; }
    public int? GraduationYear { get; set; }
    public bool IsTechnicalEducation { get; set; }
}
