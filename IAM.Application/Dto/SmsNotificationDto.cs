/*
 * Data-transfer shape bound to SmsNotification, holding a phone number, message text, timestamp
 * and optional schedule.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class SmsNotificationDto : BaseDto<SmsNotificationDto, SmsNotification>
{
    public SmsNotificationId Id { get; set; }

    public string PhoneNumber { get; set; } = null!;

    public string Message { get; set; } = null!;

    public DateTimeOffset TimeOffset { get; set; }

    public DateTimeOffset? Schedule { get; set; }
}
