/*
 * Request to update an education level, identified by its Id. The update handler copies every
 * property below onto the stored entity. The constructor sets only Id, Name and IsActive.
 */
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationLevels.Commands;

/// <summary>
/// UpdateEducationLevelCommand.
/// </summary>
public class UpdateEducationLevelCommand : ICommand<EducationLevelId>, IRequest<Result<EducationLevelId>>
{
    public UpdateEducationLevelCommand(EducationLevelId id, string name, bool isActive)
    {
        Id = id;
        Name = name;
        IsActive = isActive;
    }
    
    public EducationLevelId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// The constructor does not set these UiOption values. One the caller omits stays at its
    /// default, and the handler writes that default over the stored value.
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
