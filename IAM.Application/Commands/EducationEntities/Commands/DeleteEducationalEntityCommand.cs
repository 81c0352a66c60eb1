/*
 * Request naming, by its Id alone, the educational entity to delete. It is sent through MediatR
 * and answered with a plain Result carrying no value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EducationEntities.Commands;

/// <summary>
/// DeleteEducationalEntityCommand.
/// </summary>
public class DeleteEducationalEntityCommand : ICommand, IRequest<Result>
{
    public DeleteEducationalEntityCommand(EducationalEntityId id)
    {
        Id = id;
    }

    public EducationalEntityId Id { get; set; } = default!;
}
