/*
 * Carries only the TechnicalId of the technical to delete; the command declares no result value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Technicals.Commands;

public class DeleteTechnicalCommand : ICommand
{
    public DeleteTechnicalCommand(TechnicalId id)
    {
        Id = id;
    }

    public TechnicalId Id { get; set; }
}
