// Stand-in for the maker's NotificationService.Abstraction package (not served): the answer of IEmailNotificationsApi.AddNotificationByEmails.
namespace NotificationService.Abstraction;

public class EmailNotificationResult
{
    /// <summary>True when the notifications were made.</summary>
    public bool Success { get; set; }

    /// <summary>Id that the notification service gave back (the batch id) when <see cref="Success"/>.</summary>
    public Guid Value { get; set; }

    /// <summary>Why it failed, when not <see cref="Success"/>.</summary>
    public string Error { get; set; }
}
