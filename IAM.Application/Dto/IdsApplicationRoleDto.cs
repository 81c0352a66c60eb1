/*
 * Data-transfer shape bound to IdsApplicationRole, naming a role within an application and
 * pointing to its identity role and containers.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class IdsApplicationRoleDto: BaseDto<IdsApplicationRoleDto,IdsApplicationRole>
{
    /// <summary>
    /// This setter and the IdsApplicationId setter are private, so code outside the class cannot
    /// assign them.
    /// </summary>
    public IdsApplicationRoleId Id { get; private set; }
    public UserIdentityRoleDto Role { get; set; }
    /// <summary>
    /// Nullable string key that sits beside the Role DTO.
    /// </summary>
    public string? RoleId { get; set; }
    public long IdsApplicationId { get; private set; }
    public IdsApplicationDto IdsApplication { get; set; }

    public string Name { get; set; }

    public string? NameAlt { get; set; }
    public IList<IdsApplicationRoleContainerDto>? IdsApplicationRoleContainers { get; set; }

}
