/*
 * Carries a Technical entity's id, name and active flag through BaseDto, and a new instance starts
 * active.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using MediatR;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class TechnicalDto : BaseDto<TechnicalDto, Technical>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
