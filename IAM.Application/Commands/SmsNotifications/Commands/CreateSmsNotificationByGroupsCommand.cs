/*
 * Carries the SMS group ids, template id, batch id, optional schedule and optional message
 * arguments for the group-based handler. The constructor replaces the empty Groups default with
 * the passed list, so Groups can be null, and the handler checks for that.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class CreateSmsNotificationByGroupsCommand : ICommand<Guid>,IRequest<Result<Guid>>
{
    public CreateSmsNotificationByGroupsCommand(List<Guid> groups, Guid batchId,SmsTemplateId emailTemplateId, DateTimeOffset? schedule = null,Dictionary<string,string> messageArgs=null)
    {
        Groups = groups;
        BatchId = batchId;
        SmsTemplateId = emailTemplateId;
        Schedule = schedule;
        MessageArgs = messageArgs;
    }

    public List<Guid> Groups { get; set; } = new();

    public SmsTemplateId? SmsTemplateId { get;}

    public Guid BatchId { get; set; } 
    
    public DateTimeOffset? Schedule { get; set; }
    
    public Dictionary<string, string>? MessageArgs { get; set; }
}
