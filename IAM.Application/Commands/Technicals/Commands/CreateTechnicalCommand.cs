/*
 * Carries the name and active flag of a technical to create; the constructor sets only Name and
 * IsActive, so Id keeps its default.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Technicals.Commands;

public class CreateTechnicalCommand : ICommand<TechnicalId>
{
    public CreateTechnicalCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }

    public TechnicalId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
