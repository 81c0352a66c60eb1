/*
 * In-app notification for one user, optionally linked to an application, that can be marked as
 * read only once.
 */
using System;
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class UserIdentityNotification:IBaseEntity
{
    public UserIdentityNotificationId Id { get; set; }
    /// <summary>
    /// Holds the string key of the identity user.
    /// </summary>
    public string UserId { get; set; }
    public UserIdentity? UserIdentity { get; set; }
    public long? IdsApplicationId { get; set; }
    public IdsApplication IdsApplication { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public NotificationType NotificationType { get; set; }
    /// <summary>
    /// The constructor does not set this value, so it holds default(DateTimeOffset) until something
    /// assigns it.
    /// </summary>
    public DateTimeOffset TimeOffset { get; set; }
    public bool IsRead { get ; private set ; }
    public DateTimeOffset? ReadTimeOffset { get; private set; }
    public DateTimeOffset? Schedule { get; set; }

    public UserIdentityNotification(string userId,string title, string message, NotificationType notificationType)
    {
        Id = UserIdentityNotificationId.New();
        UserId = userId;
        Title = title;
        Message = message;
        NotificationType = notificationType;
    }

    /// <summary>
    /// The first call marks the notification as read and records the local time. A second call
    /// fails with Already("Read") and keeps the first ReadTimeOffset.
    /// </summary>
    public Result<UserIdentityNotificationId> Read()
    {
        if (IsRead)
            return Result.Fail<UserIdentityNotificationId>(Error.Already("Read"));
        IsRead = true;
        ReadTimeOffset = DateTimeOffset.Now;
        return Result.Ok(Id);
    }
}
