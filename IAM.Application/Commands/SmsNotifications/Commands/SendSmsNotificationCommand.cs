/*
 * Selects what to send: one notification by its id, or a whole batch by batch id. Each constructor
 * sets only one of the two and leaves the other null.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class SendSmsNotificationCommand : ICommand<List<string>>,IRequest<Result<List<string>>>
{
    public SendSmsNotificationCommand(SmsNotificationId emailNotificationId)
    {
        SmsNotificationId = emailNotificationId;
    }

    public SendSmsNotificationCommand(Guid batchId)
    {
        BatchId = batchId;
    }

    public SmsNotificationId? SmsNotificationId { get; set; }
    
    public Guid? BatchId { get; set; }
}
