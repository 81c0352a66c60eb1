/*
 * Carries the id, new name and active flag of an existing technical level; the constructor sets
 * all three, and the result type is TechnicalLevelId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.TechnicalLevels.Commands;

public class UpdateTechnicalLevelCommand : ICommand<TechnicalLevelId>
{
    public UpdateTechnicalLevelCommand(TechnicalLevelId id, string name, bool isActive)
    {
        Id = id;
        Name = name;
        IsActive = isActive;
    }

    public TechnicalLevelId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
