/*
 * Turns a stored SMS template into one SMS notification for each listed user and saves them under
 * the batch id taken from the request. The handler loads the template and merges the shared
 * template arguments with the request's own arguments. It checks the merged keys against the
 * template's argument names and renders the message text once. It then looks up each user's mobile
 * number and builds an SmsNotification for that user. Every notification is queued on the unit of
 * work before one SaveChangesAsync call commits them. Failures come back as Result errors rather
 * than exceptions.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.SmsNotifications.CommandHandlers;

public class CreateSmsNotificationByUsersCommandHandler:ICommandHandler<CreateSmsNotificationByUsersCommand,NotificationBatchId>
{
    private readonly ITemplateResolver _templateResolver;
    private readonly IUnitOfWork _unitOfWork;

    public CreateSmsNotificationByUsersCommandHandler(IUnitOfWork unitOfWork, ITemplateResolver templateResolver)
    {
        _unitOfWork = unitOfWork;
        _templateResolver=templateResolver;
    }
    
    public async Task<Result<NotificationBatchId>> Handle(CreateSmsNotificationByUsersCommand request, CancellationToken cancellationToken)
    {
        var batchId = request.BatchId;
        
        var template = await _unitOfWork.SmsTemplates.GetByIdAsync(request.SmsTemplateId);
        if (template is null)
        {
            return Result.Fail<NotificationBatchId>(ValidationErrors.Error.NotFound(nameof(SmsTemplate)));
        }
        
        var models = new List<SmsNotification>();
        var globalArgs = _templateResolver.GetShared().Value;

        // Shared arguments come first, so on a duplicate key the request's value wins. For
        // example, shared {name: "A"} plus request {name: "B"} gives {name: "B"}. When MessageArgs
        // is null, the shared dictionary is used unchanged.
        var allMessageArgs = request.MessageArgs is not null
            ? globalArgs.ToList()
                .Concat(request.MessageArgs.ToList())
                .GroupBy(s => s.Key)
                .ToDictionary(g => g.Key, g => g.Last().Value)
            : globalArgs;
        
        // This rejects the request only when the template declares arguments and none of their
        // names is among the supplied keys. A single match is enough to pass.
        if (template.SmsMessageArgs.Count != 0 && !template.SmsMessageArgs.Any(s => allMessageArgs.Any(d => d.Key == s)))
        {
            return Result.Fail<NotificationBatchId>(ValidationErrors.Error.Invalid(nameof(request.MessageArgs)));
        }

        // If there are no users, nothing is queued, yet the save still runs and the batch id is
        // still returned.
        if (request.Users is not null && request.Users.Count>0)
        {
            // The message is rendered once and sent to every user. A template with no arguments
            // sends SmsMessage as stored.
            var message = template.SmsMessageArgs.Count>0? template.ProcessMessage(allMessageArgs) : Result.Ok((string?)template.SmsMessage);

            if (message.Failure)
            {
                return Result.Fail<NotificationBatchId>(ValidationErrors.Error.Invalid(nameof(template.SmsMessage)));   
            }
            
            foreach (var userId in request.Users)
            {
                var mobile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(new GetUserProfilesSpecification(userId))
                    .FirstOrDefault()?.Mobile;
                // A user with no profile, or a profile with no mobile number, is skipped without
                // failing the batch.
                if (mobile is null) continue;

                var result = SmsNotification.Create(mobile.Value.FixMobileNumber(), message.Value, batchId, request.Schedule, userId);
                
                if (result.Success)
                    models.Add(result.Value);
                else
                {
                    // A single failed SmsNotification.Create stops the whole request before
                    // anything is queued or saved.
                    return Result.Fail<NotificationBatchId>(result.Error);
                }
            }
        }

        foreach (var model in models)
        {
            await _unitOfWork.SmsNotifications.CreateAsync(model, cancellationToken);
        }
        
        try
        {
            await _unitOfWork.SaveChangesAsync(cancellationToken);
        }
        catch (Exception e)
        {
            // A save exception becomes a failed result that carries the exception message, so it
            // does not propagate.
            return Result.Fail<NotificationBatchId>(ValidationErrors.Error.Create(e.Message));
        }
        
        return Result.Ok(new NotificationBatchId(batchId));
    }
}
