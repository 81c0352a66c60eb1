/*
 * Carries the raw mobile numbers, template id, batch id, optional schedule and optional message
 * arguments for the mobile-based handler, which normalises each number and passes Schedule on. The
 * constructor overwrites the empty Mobiles default, so Mobiles may be null.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class CreateSmsNotificationByMobilesCommand : ICommand<Guid>,IRequest<Result<Guid>>
{
    public CreateSmsNotificationByMobilesCommand(List<string> mobiles, Guid batchId,SmsTemplateId emailTemplateId, DateTimeOffset? schedule = null,Dictionary<string,string> messageArgs=null)
    {
        Mobiles = mobiles;
        BatchId = batchId;
        SmsTemplateId = emailTemplateId;
        Schedule = schedule;
        MessageArgs = messageArgs;
    }

    public List<string> Mobiles { get; set; } = new();

    public SmsTemplateId? SmsTemplateId { get;}

    public Guid BatchId { get; set; }
    
    public DateTimeOffset? Schedule { get; set; }
    
    public Dictionary<string, string>? MessageArgs { get; set; }
}
