/*
 * Carries the name and active flag of a technical level to create; the constructor sets only Name
 * and IsActive, so Id keeps its default.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.TechnicalLevels.Commands;

public class CreateTechnicalLevelCommand : ICommand<TechnicalLevelId>
{
    public CreateTechnicalLevelCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }

    public TechnicalLevelId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
