// Stand-in for the maker's NotificationService.Abstraction package (not served): the request of IEmailNotificationsApi.AddNotificationByEmails.
namespace NotificationService.Abstraction;

public class CreateEmailNotificationByEmailsCommand
{
    /// <param name="emails">Addresses that receive the notification.</param>
    /// <param name="emailTemplateId">Id of the e-mail template.</param>
    /// <param name="batchId">Id of this batch of notifications.</param>
    /// <param name="schedule">When to send; null sends it now.</param>
    /// <param name="subjectArgs">Values for the variables of the subject template.</param>
    /// <param name="bodyArgs">Values for the variables of the body template.</param>
    public CreateEmailNotificationByEmailsCommand(List<string> emails, Guid emailTemplateId, Guid batchId,
        DateTimeOffset? schedule = null, Dictionary<string, string> subjectArgs = null, Dictionary<string, string> bodyArgs = null)
    {
        Emails = emails;
        EmailTemplateId = emailTemplateId;
        BatchId = batchId;
        Schedule = schedule;
        SubjectArgs = subjectArgs;
        BodyArgs = bodyArgs;
    }

    public List<string> Emails { get; set; }

    public Guid EmailTemplateId { get; set; }

    public Guid BatchId { get; set; }

    public DateTimeOffset? Schedule { get; set; }

    public Dictionary<string, string> SubjectArgs { get; set; }

    public Dictionary<string, string> BodyArgs { get; set; }
}
