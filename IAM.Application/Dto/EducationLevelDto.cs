/*
 * Data-transfer shape bound to the EducationLevel domain type through BaseDto, holding an id, a
 * name, an active flag and eleven optional UiOption fields that describe one education entry.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Enums;

namespace IAM.Application.Dto;

public class EducationLevelDto : BaseDto<EducationLevelDto,EducationLevel>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Starts as true, so a new instance is active unless a caller sets it false.
    /// </summary>
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Each UiOption below is nullable and stays null when nothing is assigned.
    /// </summary>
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
