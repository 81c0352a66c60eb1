/*
 * Links a user to a role by their typed ids, mapped through BaseDto to UserIdentityUserRole.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityUserRoleDto : BaseDto<UserIdentityUserRoleDto, UserIdentityUserRole>
{
    public virtual UserId UserId { get; set; }

    public virtual RoleId RoleId { get; set; }
}
