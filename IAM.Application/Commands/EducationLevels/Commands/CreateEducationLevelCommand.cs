/*
 * Request to create an education level, sent through MediatR and answered with a Result holding an
 * EducationLevelId. The constructor sets only Name and IsActive, and Id starts at its default.
 */
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationLevels.Commands;

/// <summary>
/// CreateEducationLevelCommand.
/// </summary>
public class CreateEducationLevelCommand : ICommand<EducationLevelId>, IRequest<Result<EducationLevelId>>
{
    public CreateEducationLevelCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }
    
    public EducationLevelId Id { get; set; } = default!;
    public string Name { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// The eleven UiOption properties are set only through their setters. Any the caller leaves out
    /// keep their default value.
    /// </summary>
    public UiOption Country { get; set; }    
    public UiOption College { get; set; }
    public UiOption EducationalEntity { get; set; }
    public UiOption EducationalEntityOther { get; set; }
    public UiOption Speciality { get; set; }
    public UiOption Grade { get; set; }    
    public UiOption GradeOff { get; set; }
    public UiOption RegisterYear { get; set; }
    public UiOption StillStudying { get; set; }
    public UiOption GraduationYear { get; set; }
    public UiOption IsTechnicalEducation { get; set; }
}
