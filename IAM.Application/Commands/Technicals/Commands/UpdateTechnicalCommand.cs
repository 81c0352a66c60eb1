/*
 * Carries the id, new name and active flag of an existing technical; the constructor sets all
 * three, and the result type is TechnicalId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Technicals.Commands;

public class UpdateTechnicalCommand : ICommand<TechnicalId>
{
    public UpdateTechnicalCommand(TechnicalId id, string name, bool isActive)
    {
        Id = id;
        Name = name;
        IsActive = isActive;
    }

    public TechnicalId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
