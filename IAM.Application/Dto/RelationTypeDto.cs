/*
 * Data-transfer shape bound to RelationType with names plus verified and active flags.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;

namespace IAM.Application.Dto;

public class RelationTypeDto:BaseDto<RelationTypeDto,RelationType>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsVerified { get; set; }
    public bool IsActive { get; set; }
}
