/*
 * SMS message to one phone number within a notification batch, optionally scheduled and tied to a
 * user. Create wraps construction in a Result, and Sent records when the message went out.
 */
using System;
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class SmsNotification : IBaseEntity
{
    public SmsNotificationId Id { get; set; }
    public string PhoneNumber { get; set; }
    public string Message { get; set; }
    /// <summary>
    /// Set from the local clock when the object is created, not when the message is sent.
    /// </summary>
    public DateTimeOffset TimeOffset { get; set; } = DateTimeOffset.Now;
    public DateTimeOffset? Schedule { get; set; }
    /// <summary>
    /// This property is getter-only, so the constructor is the only place it is set.
    /// </summary>
    public UserId? UserId { get; }
    public DateTimeOffset? SentTimeStamp { get;private set; }

    /// <summary>
    /// Overwrites SentTimeStamp on every call, so the last call wins.
    /// </summary>
    public void Sent()
    {
        SentTimeStamp = DateTimeOffset.Now;
    }
    
    public Guid NotificationBatchId { get; set; }

    public static Result<SmsNotification> Create(string mobile, 
                                                 string message, 
                                                 Guid notificationBatchId,
                                                 DateTimeOffset? schedule=null,
                                                 UserId? userId=null)
    {
        // Any exception thrown during construction becomes a failed Result that carries its
        // message, instead of propagating.
        try
        {
            return Result.Ok(new SmsNotification(mobile, message, notificationBatchId, schedule,userId));
        }
        catch (Exception e)
        {
            return Result.Fail<SmsNotification>(Error.Create(e.Message));
        }
    }
    public SmsNotification(string phoneNumber, string message, Guid notificationBatchId,DateTimeOffset? schedule=null,UserId? userId=null)
    {
        PhoneNumber = phoneNumber;
        Message = message;
        NotificationBatchId = notificationBatchId;
        Schedule = schedule;
        UserId = userId;
        Id = SmsNotificationId.New();
    }
}
