using FluentEmail.Core;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EmailNotifications.Commands;

/// <summary>
/// Creates email notifications for multiple recipients, to be sent immediately or at a scheduled time.
/// This command carries the data for creating email notifications and their scheduling options.
/// </summary>
public class CreateEmailNotificationByEmailsCommand : ICommand<Guid>
{
    /// <summary>
    /// Emails can still be reassigned after construction, but the argument dictionaries can only be
    /// set by the constructor.
    /// </summary>
    public List<string> Emails { get; set; } = new();
    public Dictionary<string, string> SubjectArgs { get; } = new();
    public Dictionary<string, string> BodyArgs { get; } = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateEmailNotificationByEmailsCommand"/> class.
    /// </summary>
    /// <param name="emails">A list of recipient email addresses for the notification.</param>    
    /// <param name="emailTemplateId">The ID of the email template to be used for the notification.</param>
    /// <param name="batchId">The ID of the email notification batch.</param>
    /// <param name="schedule">An optional parameter specifying the notification send date and time. If not provided, the notification would be set in line to be sent.</param>
    /// <param name="subjectArgs">Arguments for replacing variables in the subject template.</param>
    /// <param name="bodyArgs">Arguments for replacing variables in the body template.</param>
    public CreateEmailNotificationByEmailsCommand(List<string> emails, EmailTemplateId emailTemplateId, Guid batchId, DateTimeOffset? schedule = null, Dictionary<string, string>? subjectArgs = null, Dictionary<string, string>? bodyArgs = null)
    {
        Emails = emails;
        EmailTemplateId = emailTemplateId;
        BatchId = batchId;
        Schedule = schedule;
        // Null arguments become empty dictionaries, so SubjectArgs and BodyArgs are never null on
        // this type.
        SubjectArgs = subjectArgs ?? new Dictionary<string, string>();
        BodyArgs = bodyArgs ?? new Dictionary<string, string>();
    }

    /// <summary>
    /// The handler passes this to EmailTemplates.GetByIdAsync unchanged, and a template that is not
    /// found is tolerated there.
    /// </summary>
    public EmailTemplateId? EmailTemplateId { get; }
    public Guid BatchId { get; }
    /// <summary>
    /// Settable after construction, unlike the id and batch values.
    /// </summary>
    public DateTimeOffset? Schedule { get; set; }
}

/// <summary>
/// Creates email notifications for multiple recipients assigned to groups, to be sent immediately or at a scheduled time.
/// </summary>
public class CreateEmailNotificationByGroupsCommand : ICommand<Guid>
{
    /// <summary>
    /// Each entry is an email group id, and the handler wraps it in EmailGroupId.
    /// </summary>
    public List<Guid> Groups { get; set; } = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateEmailNotificationByGroupsCommand"/> class.
    /// </summary>
    /// <param name="groups">A list of email group IDs whose addresses receive the notification.</param>    
    /// <param name="emailTemplateId">The ID of the email template to be used for the notification.</param>
    /// <param name="batchId">The ID of the email notification batch.</param>
    /// <param name="schedule">An optional parameter specifying the notification send date and time. If not provided, the notification would be set in line to be sent.</param>
    /// <param name="subjectArgs">Arguments for replacing variables in the subject template.</param>
    /// <param name="bodyArgs">Arguments for replacing variables in the body template.</param>
    public CreateEmailNotificationByGroupsCommand(List<Guid> groups, EmailTemplateId emailTemplateId, Guid batchId, DateTimeOffset? schedule = null, Dictionary<string, string>? subjectArgs = null, Dictionary<string, string>? bodyArgs = null)
    {
        Groups = groups;
        EmailTemplateId = emailTemplateId;
        BatchId = batchId;
        Schedule = schedule;
        // Null is stored here as given. The handler then uses the shared template arguments alone
        // for that part.
        SubjectArgs = subjectArgs;
        BodyArgs = bodyArgs;
    }

    public EmailTemplateId? EmailTemplateId { get; }
    public Guid BatchId { get; }
    public DateTimeOffset? Schedule { get; set; }
    public Dictionary<string, string> SubjectArgs { get; }
    public Dictionary<string, string> BodyArgs { get; }
}
