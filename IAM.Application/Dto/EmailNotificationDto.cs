/*
 * Data-transfer shape bound to the EmailNotification domain type, carrying the recipient, subject,
 * body and three timestamps for one email.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class EmailNotificationDto : BaseDto<EmailNotificationDto,EmailNotification>
{
    public Guid Id { get; set; }
    public Guid? UserId { get; set; }

    /// <summary>
    /// The null! initializer only silences nullable warnings; the value is still null until
    /// assigned.
    /// </summary>
    public string Email { get; set; } = null!;

    public string EmailSubject { get; set; } = null!;

    public string EmailBody { get; set; } = null!;

    /// <summary>
    /// Unlike Schedule and SentTimeStamp, this timestamp is not nullable.
    /// </summary>
    public DateTimeOffset TimeOffset { get; set; }

    public DateTimeOffset? Schedule { get; set; }

    public DateTimeOffset? SentTimeStamp { get; set; }
    public Guid NotificationBatchId { get; set; }
}
