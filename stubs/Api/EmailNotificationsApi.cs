// Stand-in for the maker's notification service behind IEmailNotificationsApi (not served): its work, making
// e-mail notifications from a template, is this project's own CreateEmailNotificationByEmailsCommand, so the call is handed on to it.
using IAM.Shared.Ids;
using MediatR;
using NotificationService.Abstraction;
using Own = IAM.Application.Commands.EmailNotifications.Commands;

namespace IAM.Api.Stubs;

public class EmailNotificationsApi(ISender sender) : IEmailNotificationsApi
{
    public async Task<EmailNotificationResult> AddNotificationByEmails(CreateEmailNotificationByEmailsCommand command)
    {
        var result = await sender.Send(new Own.CreateEmailNotificationByEmailsCommand(command.Emails,
            new EmailTemplateId(command.EmailTemplateId), command.BatchId, command.Schedule, command.SubjectArgs, command.BodyArgs));
        return result.Success
            ? new EmailNotificationResult { Success = true, Value = result.Value }
            : new EmailNotificationResult { Success = false, Error = result.Error.Message };
    }
}
