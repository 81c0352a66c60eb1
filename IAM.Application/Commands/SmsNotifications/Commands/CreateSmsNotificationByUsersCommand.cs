/*
 * Carries user ids, template id, batch id, optional schedule and message arguments, and resolves
 * to a NotificationBatchId rather than a Guid. Although MessageArgs is get-only with an empty
 * default, the constructor assigns it, so it is null when no arguments are given.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class CreateSmsNotificationByUsersCommand : ICommand<NotificationBatchId>,IRequest<Result<NotificationBatchId>>
{
    public CreateSmsNotificationByUsersCommand(List<UserId> users, Guid batchId,SmsTemplateId emailTemplateId, DateTimeOffset? schedule = null,Dictionary<string,string>?messageArgs=null)
    {
        Users = users;
        BatchId = batchId;
        SmsTemplateId = emailTemplateId;
        Schedule = schedule;
        MessageArgs = messageArgs;
    }

    public List<UserId> Users { get; set; } = new();

    public SmsTemplateId? SmsTemplateId { get;}

    public Guid BatchId { get; set; }
    
    public DateTimeOffset? Schedule { get; set; }

    public Dictionary<string, string> MessageArgs { get;} = new();
}
