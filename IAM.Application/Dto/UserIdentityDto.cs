/*
 * Carries a UserIdentity with its account, confirmation and lockout fields, plus its claims,
 * roles, containers and profiles, and sets up the Mapster mappings in both directions. The
 * collection properties start as empty lists, so a new DTO holds no null there. The mapping
 * derives the role ids, the active status and a display name.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using Mapster;
using Microsoft.AspNetCore.Identity;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityDto : BaseDto<UserIdentityDto, UserIdentity>
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string FullName { get; set; }
    public string FullNameAlt { get; set; }
    public string NationalId { get; set; }
    public bool HasProfilePhoto { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public bool EmailConfirmed { get; set; }
    public string PhoneNumber { get; set; }
    public bool PhoneNumberConfirmed { get; set; }
    public bool TwoFactorEnabled { get; set; }
    public DateTimeOffset? LockoutEnd { get; set; }
    public bool LockoutEnabled { get; set; }
    public int AccessFailedCount { get; set; }
    public string[] Roles { get; set; }
    public string[] RoleIds { get; set; }


    public IList<UserIdentityUserClaimDto> Claims { get; set; } = new List<UserIdentityUserClaimDto>();
    public IList<UserIdentityUserRoleDto> UserRoles { get; set; } = new List<UserIdentityUserRoleDto>();
    public IList<IdsContainerDto> Containers { get; set; } = new List<IdsContainerDto>();
    public IList<UserIdentitySelectedContainerDto> UserIdentitySelectedContainers { get; set; } = new List<UserIdentitySelectedContainerDto>();
    public UserProfileId? UserProfileId { get; set; }= default(UserProfileId);
    public List<UserProfileDto> UserProfiles { get; set; } = new List<UserProfileDto>();

    public bool IsActive { get; set; } = true;

    protected override void AddCustomMappings()
    {
        // In the DTO-to-entity direction only Id is mapped explicitly, and the other members are
        // left to Mapster's name matching.
        SetCustomMappings().Map(s => s.Id, d => d.Id);

        // In the entity-to-DTO direction, RoleIds collects the RoleId of every UserRoles entry.
        // IsActive is true only while LockoutEnd is null, so any lockout date, even a past one,
        // marks the user inactive.
        SetCustomMappingsInverse()
            .Map(s => s.Id,
                o => new UserId(o.Id))
            .Map(s => s.RoleIds,
                d => d.UserRoles.Select(f => f.RoleId).ToArray())
            .Map(s => s.IsActive,
                d => d.LockoutEnd == null)
            .AfterMapping((user, dto) =>
            {
                // Runs after the member copy and overwrites Name. With no UserProfileId or no
                // loaded profiles, it takes the first claim of type "name" and falls back to
                // Email. Otherwise it uses the FirstName of the profile whose Id equals
                // UserProfileId, which must then be among UserProfiles.
                dto.Name = user.UserProfileId == null || !user.UserProfiles.Any() ?
                    user.Claims.FirstOrDefault(s => s.ClaimType == "name")?.ClaimValue ?? user.Email :
                    user.UserProfiles.FirstOrDefault(x => x.Id == user.UserProfileId)!.FirstName;
            });
    }
}
