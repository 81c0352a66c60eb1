/*
 * Carries a UserIdentityRole's names and normalized name, mapped through BaseDto.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityRoleDto : BaseDto<UserIdentityRoleDto, UserIdentityRole>
{
    /// <summary>
    /// The private setter keeps code outside this class from assigning Id.
    /// </summary>
    public string Id { get; private set; }

    public string DefaultName { get; set; }
    public string DefaultNameAlt { get; set; }
    public string Name { get; set; }

    public string NormalizedName { get; set; }
}
