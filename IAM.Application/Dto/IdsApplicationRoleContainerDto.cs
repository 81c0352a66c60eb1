/*
 * Data-transfer shape bound to IdsApplicationRoleContainer, linking one container to one
 * application role by holding both typed ids and both related DTOs.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class IdsApplicationRoleContainerDto :BaseDto<IdsApplicationRoleContainerDto,IdsApplicationRoleContainer>
{
    public IdsContainerId IdsContainerId { get; set; }
    public IdsContainerDto IdsContainer { get; set; }

    public IdsApplicationRoleId IdsApplicationRoleId { get; set; }
    public IdsApplicationRoleDto IdsApplicationRole { get; set; }
}
