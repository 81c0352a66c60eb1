/*
 * Holds one queued email with its recipient, subject, body, batch id, optional user and schedule,
 * creation time and sent time. The two Create factories call the constructors and turn any
 * exception into a failed Result, while calling the public constructor directly lets exceptions
 * escape. Sent() is the only method that stamps SentTimeStamp after construction.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class EmailNotification : IBaseEntity
{
    /// <summary>
    /// Builds a notification with a new id and the current time as TimeOffset; any exception the
    /// constructor raises comes back as a failed Result carrying its message instead of being
    /// thrown.
    /// </summary>
    public static Result<EmailNotification> Create(
        string email,
        string emailSubject,
        string emailBody,
        Guid notificationBatchId,
        DateTimeOffset? schedule = null,
        UserId? userId = null)
    {
        try
        {
            return Result.Ok(new EmailNotification(email,
                emailSubject,
                emailBody,
                notificationBatchId,
                schedule,
                userId
            ));
        }
        catch (Exception e)
        {
            return Result.Fail<EmailNotification>(Error.Create(e.Message));
        }
    }

    /// <summary>
    /// Keeps the caller's id and passes DateTimeOffset.Now as timeOffset, so TimeOffset is set and
    /// SentTimeStamp stays null.
    /// </summary>
    public static Result<EmailNotification> Create(
        EmailNotificationId id,
        string email,
        string emailSubject,
        string emailBody,
        Guid notificationBatchId,
        DateTimeOffset? schedule = null,
        UserId? userId = null)
    {
        try
        {
            return Result.Ok(new EmailNotification(id,
                    email,
                    emailSubject,
                    emailBody,
                    notificationBatchId,
                    schedule,
                    userId,
                    DateTimeOffset.Now
                )
            );
        }
        catch (Exception e)
        {
            return Result.Fail<EmailNotification>(Error.Create(e.Message));
        }
    }

    private EmailNotification(
        string email,
        string emailSubject,
        string emailBody,
        Guid notificationBatchId,
        DateTimeOffset? schedule = null,
        UserId? userId = null
    )
    {
        Id = EmailNotificationId.New();
        Email = email.ValidateEmail();
        EmailSubject = emailSubject;
        EmailBody = emailBody;
        TimeOffset = DateTimeOffset.Now;
        NotificationBatchId = notificationBatchId;
        if (userId != null) UserId = userId;
        if (schedule != null) Schedule = schedule;
    }

/// <summary>
/// When timeOffset is null, TimeOffset keeps default(DateTimeOffset); SentTimeStamp can be supplied
/// only here or written later through Sent().
/// </summary>
public EmailNotification(
        EmailNotificationId id,
        string email,
        string emailSubject,
        string emailBody,
        
        Guid notificationBatchId,

        DateTimeOffset? schedule = null,
        UserId? userId = null,
        DateTimeOffset? timeOffset = null,
        DateTimeOffset? sentTimeStamp = null
    )
    {
        Id = id;
        Email = email.ValidateEmail();
        EmailSubject = emailSubject;
        EmailBody = emailBody;
        if (timeOffset is not null) TimeOffset = timeOffset.Value;
        if (sentTimeStamp is not null) SentTimeStamp = sentTimeStamp.Value;
        NotificationBatchId = notificationBatchId;
        if (userId != null) UserId = userId;
        if (schedule != null) Schedule = schedule;
    }


    public EmailNotificationId Id { get; set; }
    public UserId? UserId { get; set; }
    public string Email { get; set; }
    public string EmailSubject { get; set; }
    public string EmailBody { get; set; }

    public DateTimeOffset TimeOffset { get; set; }
    public DateTimeOffset? Schedule { get; set; }
    /// <summary>
    /// Private setter: outside the constructor, only Sent() writes it, using the local current time
    /// with its offset.
    /// </summary>
    public DateTimeOffset? SentTimeStamp { get; private set; }
    public void Sent()
    {
        SentTimeStamp= DateTimeOffset.Now;
    }

    public Guid NotificationBatchId { get; set; }
}
