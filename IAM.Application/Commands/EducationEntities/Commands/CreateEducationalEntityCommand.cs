/*
 * Request carrying a new educational entity's name and active flag, sent through MediatR and
 * answered with a Result holding an EducationalEntityId. The constructor never sets Id, which
 * starts at its default.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationEntities.Commands;

/// <summary>
/// CreateEducationalEntityCommand.
/// </summary>
public class CreateEducationalEntityCommand : ICommand<EducationalEntityId>, IRequest<Result<EducationalEntityId>>
{
    public CreateEducationalEntityCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }
    
    public EducationalEntityId Id { get; set; } = default!;
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
