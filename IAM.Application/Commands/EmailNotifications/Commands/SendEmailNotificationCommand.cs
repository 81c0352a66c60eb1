/*
 * Carries either one notification id or a batch id. Each constructor sets only one of them, and
 * the handler takes its batch path when the notification id is null.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.EmailNotifications.Commands;

public class SendEmailNotificationCommand : ICommand<List<string>>
{
    public SendEmailNotificationCommand(EmailNotificationId emailNotificationId)
    {
        EmailNotificationId = emailNotificationId;
    }

    public SendEmailNotificationCommand(Guid batchId)
    {
        BatchId = batchId;
    }

    public EmailNotificationId? EmailNotificationId { get; set; }
    public Guid? BatchId { get; set; }
}
