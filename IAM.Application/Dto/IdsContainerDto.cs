/*
 * Data-transfer shape bound to IdsContainer, naming a container owned by a user within an
 * application, with an optional expiry and its links to selected users and roles.
 */
using IAM.Shared.Domain;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class IdsContainerDto:  BaseDto<IdsContainerDto,IdsContainer>
{

    public IdsContainerId Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }


    public string UserId { get; set; }
    public UserIdentityDto? UserIdentity { get; set; }

    public long IdsApplicationId { get; set; }
    public IdsApplicationDto? IdsApplication { get; set; }

    /// <summary>
    /// Expiry is split into an optional date and an optional time, which are set independently.
    /// </summary>
    public DateOnly? ExpireDate { get; set; }
    public TimeOnly? ExpireTime { get; set; }

    /// <summary>
    /// These two lists hold domain types directly, not their DTO counterparts.
    /// </summary>
    public IList<UserIdentitySelectedContainer>? UserIdentitySelectedContainers { get; set; }
    public IList<IdsApplicationRoleContainer>? IdsApplicationRoleContainers { get; set; }
}
