/*
 * Carries only the TechnicalLevelId of the technical level to delete; the command declares no
 * result value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.TechnicalLevels.Commands;

public class DeleteTechnicalLevelCommand : ICommand
{
    public DeleteTechnicalLevelCommand(TechnicalLevelId id)
    {
        Id = id;
    }

    public TechnicalLevelId Id { get; set; }
}
