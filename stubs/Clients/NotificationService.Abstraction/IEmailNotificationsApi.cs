// Stand-in for the maker's NotificationService.Abstraction package (not served): the e-mail notification service as the handlers call it.
namespace NotificationService.Abstraction;

/// <summary>Makes e-mail notifications from a template for a list of addresses.</summary>
public interface IEmailNotificationsApi
{
    Task<EmailNotificationResult> AddNotificationByEmails(CreateEmailNotificationByEmailsCommand command);
}
