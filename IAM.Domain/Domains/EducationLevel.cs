/*
 * Holds a named education level with an active flag and eleven nullable UiOption settings that the
 * constructor leaves null; each instance gets a fresh EducationLevelId.
 */
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class EducationLevel : IBaseEntity
{
    public EducationLevel(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = EducationLevelId.New();
    }

    public EducationLevelId Id { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// The true initializer runs first, but the constructor then sets IsActive from its argument,
    /// so the argument wins.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public UiOption? Country { get; set; }
    public UiOption? College { get; set; }
    public UiOption? EducationalEntity { get; set; }
    public UiOption? EducationalEntityOther { get; set; }
    public UiOption? Speciality { get; set; }
    public UiOption? Grade { get; set; }
    public UiOption? GradeOff { get; set; }
    public UiOption? RegisterYear { get; set; }
    public UiOption? StillStudying { get; set; }
    public UiOption? GraduationYear { get; set; }
    public UiOption? IsTechnicalEducation { get; set; }
}
