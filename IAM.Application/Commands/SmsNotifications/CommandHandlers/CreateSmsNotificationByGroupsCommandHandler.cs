/*
 * Creates SMS notifications for every mobile number in the requested groups, and all of them share
 * the request's batch id. It loads the template and merges the shared template arguments with the
 * request's arguments. It then checks the template's arguments and renders one message. It builds
 * a notification per group mobile, stages each through the unit of work and saves them all in one
 * call. A missing template or group, a render failure or a failed notification creation returns a
 * failed result before anything is saved.
 */
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Localization;


namespace IAM.Application.Commands.SmsNotifications.CommandHandlers;

public class CreateSmsNotificationByGroupsCommandHandler:ICommandHandler<CreateSmsNotificationByGroupsCommand,Guid>
{
    private readonly IStringLocalizer<SmsNotification> _localizer;
    private readonly ITemplateResolver _templateResolver;
    private readonly IUnitOfWork _unitOfWork;

    public CreateSmsNotificationByGroupsCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<SmsNotification> localizer, ITemplateResolver templateResolver)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _templateResolver=templateResolver;
    }
    
    public async Task<Result<Guid>> Handle(CreateSmsNotificationByGroupsCommand request, CancellationToken cancellationToken)
    {
        var batchId = request.BatchId;
        
        var template = await _unitOfWork.SmsTemplates.GetByIdAsync(request.SmsTemplateId);
        if (template is null)
        {
            return Result.Fail<Guid>(ValidationErrors.Error.NotFound(nameof(SmsTemplate)));
        }
        
        var models = new List<SmsNotification>();
        var globalArgs = _templateResolver.GetShared().Value;

        // Request arguments override shared ones with the same key: shared entries come first in
        // the concatenation, so Last() picks the request value. For example, shared {name:A} plus
        // request {name:B} yields name=B.
        var allMessageArgs = request.MessageArgs is not null
            ? globalArgs.ToList()
                .Concat(request.MessageArgs.ToList())
                .GroupBy(s => s.Key)
                .ToDictionary(s => s.Key, d => d.Last().Value)
            : globalArgs;
        
        // This passes when at least one of the template's argument keys is present, not
        // necessarily every one. A template with no arguments skips the check.
        if (template.SmsMessageArgs.Count != 0 && !template.SmsMessageArgs.Any(s => allMessageArgs.Any(d => d.Key == s)))
        {
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.MessageArgs)));
        }

        // With null or empty groups no notifications are created, yet saving still runs and the
        // batch id is returned as a success.
        if (request.Groups is not null && request.Groups.Any() && request.Groups.Count>0)
        {
            // The message is rendered once and reused for every recipient in every group.
            var message = template.SmsMessageArgs.Count>0? template.ProcessMessage(allMessageArgs) : Result.Ok((string?)template.SmsMessage);

            if (message.Failure)
            {
                return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(template.SmsMessage)));   
            }
            
            foreach (var groupId in request.Groups)
            {
                // A group that is not found ends the whole command, even after earlier groups
                // produced notifications, because nothing has been saved yet.
                var group = _unitOfWork.SmsGroups.FindWithSpecificationPattern(new GetSmsGroupsSpecification(new SmsGroupId(groupId)))
                    .FirstOrDefault();
                if (group is null)
                {
                    return Result.Fail<Guid>(ValidationErrors.Error.NotFound(nameof(request.Groups)));
                }
                var users = group.SmsGroupMobiles.ToList();
                
                foreach (var user in users)
                {
                    var result = SmsNotification.Create(user.Mobile, message.Value, batchId, request.Schedule);
                
                    if (result.Success)
                        models.Add(result.Value);
                    else
                    {
                        return Result.Fail<Guid>(result.Error);
                    }
                }
            }
        }

        // These calls only stage the notifications; SaveChangesAsync below persists them together,
        // and a save exception becomes a failed result carrying the exception message.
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
            return Result.Fail<Guid>(ValidationErrors.Error.Create(e.Message));
        }
        
        return Result.Ok(batchId);
    }
}
