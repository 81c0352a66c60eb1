/*
 * Request naming, by its Id alone, the education level to delete. It is sent through MediatR and
 * answered with a plain Result carrying no value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationLevels.Commands;

/// <summary>
/// DeleteEducationLevelCommand.
/// </summary>
public class DeleteEducationLevelCommand : ICommand, IRequest<Result>
{
    public DeleteEducationLevelCommand(EducationLevelId id)
    {
        Id = id;
    }
    
    public EducationLevelId Id { get; set; } = default!;
}
