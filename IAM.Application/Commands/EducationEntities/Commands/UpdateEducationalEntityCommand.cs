/*
 * Request to change an educational entity's name and active flag, identified by its Id. The
 * constructor sets all three values. The MediatR reply is a Result holding an EducationalEntityId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationEntities.Commands;

/// <summary>
/// UpdateEducationalEntityCommand.
/// </summary>
public class UpdateEducationalEntityCommand : ICommand<EducationalEntityId>, IRequest<Result<EducationalEntityId>>
{
    public UpdateEducationalEntityCommand(EducationalEntityId id, string name, bool isActive)
    {
        Id = id;
        Name = name;
        IsActive = isActive;
    }
    
    public EducationalEntityId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
