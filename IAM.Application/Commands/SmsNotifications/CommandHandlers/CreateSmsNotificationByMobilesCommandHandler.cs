/*
 * Creates one SMS notification for each requested mobile number, each normalised with
 * FixMobileNumber and carrying the request's batch id and schedule, then saves them together.
 * Shared and request message arguments are merged the same way as in the group handler, and the
 * template is rendered once. A failed argument check, rendering or notification creation returns
 * before anything is queued or saved.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.SmsNotifications.CommandHandlers;

public class CreateSmsNotificationByMobilesCommandHandler:ICommandHandler<CreateSmsNotificationByMobilesCommand,Guid>
{
    private readonly IStringLocalizer<SmsNotification> _localizer;
    private readonly ITemplateResolver _templateResolver;
    private readonly IUnitOfWork _unitOfWork;

    public CreateSmsNotificationByMobilesCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<SmsNotification> localizer, ITemplateResolver templateResolver)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _templateResolver=templateResolver;
    }
    
    public async Task<Result<Guid>> Handle(CreateSmsNotificationByMobilesCommand request, CancellationToken cancellationToken)
    {
        var batchId = request.BatchId;
        
        // A null template is carried on: the argument check is skipped and the message becomes
        // null.
        var template = await _unitOfWork.SmsTemplates.GetByIdAsync(request.SmsTemplateId);
        
        var models = new List<SmsNotification>();
        var globalArgs = _templateResolver.GetShared().Value;

        // Keys in request.MessageArgs replace shared keys with the same name; with no request
        // arguments the shared set is used unchanged.
        var allMessageArgs = request.MessageArgs is not null
            ? globalArgs.ToList()
                .Concat(request.MessageArgs.ToList())
                .GroupBy(s => s.Key)
                .ToDictionary(g => g.Key, g => g.Last().Value)
            : globalArgs;
        
        // Fails only when the template lists argument names and not one of them appears in the
        // merged set.
        if (template is not null && template.SmsMessageArgs.Count!=0
            && !template.SmsMessageArgs.Any(s => allMessageArgs.Any(d => d.Key == s)))
        {
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.MessageArgs)));
        }

        // With no mobiles nothing is created, but the save still runs and the batch id is
        // returned.
        if (request.Mobiles is not null && request.Mobiles.Any() && request.Mobiles.Count>0)
        {
            var message = template is not null && template.SmsMessageArgs.Count>0? 
                template.ProcessMessage(allMessageArgs) : Result.Ok(template?.SmsMessage);

            if (message.Failure)
            {
                return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(template.SmsMessage)));   
            }
            
            foreach (var mobile in request.Mobiles)
            {
                // Each number passes through FixMobileNumber before creation, and the request's
                // Schedule is forwarded to the notification.
                var result = SmsNotification.Create(mobile.FixMobileNumber(), message.Value, batchId, request.Schedule);
                
                if (result.Success)
                    models.Add(result.Value);
                else
                {
                    return Result.Fail<Guid>(result.Error);
                }
            }
        }
        
        foreach (var model in models)
        {
            await _unitOfWork.SmsNotifications.CreateAsync(model,cancellationToken);
        }

        // A save exception becomes a failed result carrying the exception message instead of
        // propagating.
        try
        {
            await _unitOfWork.SaveChangesAsync(cancellationToken);
        }
        catch (Exception e)
        {
            return Result.Fail<Guid>(ValidationErrors.Error.Create(e.Message));
        }
        
        return Result.Ok(batchId);
    }
}
