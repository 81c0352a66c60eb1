/*
 * Records which container a user has selected within an application. It holds both the raw ids and
 * the related user, container and application DTOs.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentitySelectedContainerDto : BaseDto<UserIdentitySelectedContainerDto, UserIdentitySelectedContainer>
{
    public string UserId { get; set; }
    public UserIdentityDto User { get; set; }
    public IdsContainerId IdsContainerId { get; set; }
    public IdsContainerDto IdsContainer { get; set; }
    public long IdsApplicationId { get; set; }
    public IdsApplicationDto IdsApplication { get; set; }
}
