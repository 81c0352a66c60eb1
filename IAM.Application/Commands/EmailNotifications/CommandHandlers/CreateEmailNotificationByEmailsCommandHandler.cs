/*
 * Builds a batch of stored email notifications from one template, one notification per given
 * address, all sharing the request's batch id and schedule. Shared template arguments from the
 * resolver are merged with the request's subject and body arguments. The template's subject and
 * body are then rendered once, and every notification is built before any is staged. The batch id
 * is returned, not the ids of individual notifications.
 */
using IAM.Application.Commands.EmailNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EmailNotifications.CommandHandlers;

public class CreateEmailNotificationByEmailsCommandHandler : ICommandHandler<CreateEmailNotificationByEmailsCommand, Guid>
{
    private readonly IStringLocalizer<EmailNotification> _localizer;
    private readonly ITemplateResolver _templateResolver;
    private readonly IUnitOfWork _unitOfWork;

    public CreateEmailNotificationByEmailsCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<EmailNotification> localizer, ITemplateResolver templateResolver)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _templateResolver = templateResolver;
    }

    public async Task<Result<Guid>> Handle(CreateEmailNotificationByEmailsCommand request, CancellationToken cancellationToken)
    {
        var batchId = request.BatchId;
        // A missing template is not an error here: the argument checks are skipped and every
        // notification receives a null subject and body.
        var template = await _unitOfWork.EmailTemplates.GetByIdAsync(request.EmailTemplateId);

        var emails = new List<EmailNotification>();
        var sharedArgs = _templateResolver.GetShared().Value;

        // Shared arguments come first and request arguments last, and each key keeps its last
        // value, so the request overrides: shared {Code:1} plus request {Code:2, Kind:x} gives
        // {Code:2, Kind:x}.
        var allSubjectArgs = request.SubjectArgs != null
            ? sharedArgs.ToList().Concat(request.SubjectArgs.ToList()).GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.Last().Value)
            : sharedArgs;

        var allBodyArgs = request.BodyArgs != null
            ? sharedArgs.ToList().Concat(request.BodyArgs.ToList()).GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.Last().Value)
            : sharedArgs;

        // Fails only when none of the template's subject argument names is among the merged keys,
        // so one matching name is enough; a template needing no arguments always passes.
        if (template != null && template.EmailSubjectArgs.Count != 0 &&
            !template.EmailSubjectArgs.Any(s => allSubjectArgs.Any(d => d.Key == s)))
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.SubjectArgs)));

        if (template != null && template.EmailBodyArgs.Count != 0 &&
            !template.EmailBodyArgs.Any(s => allBodyArgs.Any(d => d.Key == s)))
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.BodyArgs)));

        // With a null or empty address list no notification is built, and the handler still saves
        // and returns the batch id.
        if (request.Emails != null && request.Emails.Any() && request.Emails.Count > 0)
        {
            var subjectResult = template != null && template.EmailSubjectArgs.Count > 0 ? template.ProcessSubject(allSubjectArgs) : Result.Ok(template?.EmailSubject);

            if (subjectResult.Failure)
                return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(EmailNotification.EmailSubject)));

            var bodyResult = template != null && template.EmailBodyArgs.Count > 0 ? template.ProcessBody(allBodyArgs) : Result.Ok(template?.EmailBody);
            if (bodyResult.Failure) return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(EmailNotification.EmailBody)));

            foreach (var email in request.Emails)
            {
                var send = EmailNotification.Create(email, subjectResult.Value, bodyResult.Value, batchId, request.Schedule, default);

                if (send.Success)
                    emails.Add(send.Value);
                else
                    return Result.Fail<Guid>(send.Error);
            }
        }

        // Nothing reaches the unit of work until every address has produced a valid notification,
        // so one invalid address leaves nothing stored.
        foreach (var model in emails)
            await _unitOfWork.EmailNotifications.CreateAsync(model, cancellationToken);

        try
        {
            await _unitOfWork.SaveChangesAsync(cancellationToken);
        }
        catch (Exception exception)
        {
            // A save failure becomes a failed result carrying the exception message instead of
            // propagating.
            return Result.Fail<Guid>(ValidationErrors.Error.Create(exception.Message));
        }

        return Result.Ok(batchId);
    }
}
