/*
 * Carries a notification for a user, with its title, message, type, timestamps and read state,
 * linked to the UserIdentityNotification entity through BaseDto.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityNotificationDto : BaseDto<UserIdentityNotificationDto, UserIdentityNotification>
{
    public UserIdentityNotificationId Id { get; set; }
    public string UserId { get; set; }
    public UserIdentity UserIdentity { get; set; }
    /// <summary>
    /// Both application members are nullable, so a notification can exist without an application.
    /// </summary>
    public long? IdsApplicationId { get; set; }
    public IdsApplication? IdsApplication { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public NotificationType NotificationType { get; set; }
    public DateTimeOffset TimeOffset { get; set; }
    public bool IsRead { get; set; }
    public DateTimeOffset? ReadTimeOffset { get; set; }
    public DateTimeOffset? Schedule { get; set; }
}
