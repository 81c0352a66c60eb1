/*
 * Builds a batch of stored email notifications for every address in the requested email groups,
 * using one template. Unlike the address-based handler, it requires the template to exist and
 * returns NotFound otherwise. Arguments are merged and checked, and the subject and body are
 * rendered once. Each group is then looked up and one notification is created per member address.
 * Nothing is staged unless all of them build, and the batch id is returned.
 */
using IAM.Application.Commands.EmailNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;
using IAM.Application.Specifications;

namespace IAM.Application.Commands.EmailNotifications.CommandHandlers;

public class CreateEmailNotificationByGroupsCommandHandler : ICommandHandler<CreateEmailNotificationByGroupsCommand, Guid>
{
    private readonly IStringLocalizer<EmailNotification> _localizer;
    private readonly ITemplateResolver _templateResolver;
    private readonly IUnitOfWork _unitOfWork;

    public CreateEmailNotificationByGroupsCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<EmailNotification> localizer, ITemplateResolver templateResolver)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _templateResolver = templateResolver;
    }

    public async Task<Result<Guid>> Handle(CreateEmailNotificationByGroupsCommand request, CancellationToken cancellationToken)
    {
        var batchId = request.BatchId;
        var template = await _unitOfWork.EmailTemplates.GetByIdAsync(request.EmailTemplateId);

        if (template == null)
            return Result.Fail<Guid>(ValidationErrors.Error.NotFound(nameof(EmailTemplate)));

        var emails = new List<EmailNotification>();
        var sharedArgs = _templateResolver.GetShared().Value;

        // Distinct drops exact duplicate key-value pairs, then each key keeps its last value, so a
        // request argument overrides a shared one of the same name.
        var allSubjectArgs = request.SubjectArgs != null
            ? sharedArgs.ToList().Concat(request.SubjectArgs.ToList()).Distinct().ToList().GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.Last().Value)
            : sharedArgs;

        var allBodyArgs = request.BodyArgs != null
            ? sharedArgs.ToList().Concat(request.BodyArgs.ToList()).Distinct().GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.Last().Value)
            : sharedArgs;

        // Rejects only when not one of the template's required subject argument names has a merged
        // value; a single matching name is enough.
        if (template.EmailSubjectArgs.Count != 0 &&
            !template.EmailSubjectArgs.Any(s => allSubjectArgs.Any(d => d.Key == s)))
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.SubjectArgs)));

        if (template.EmailBodyArgs.Count != 0 && !template.EmailBodyArgs.Any(s => allBodyArgs.Any(d => d.Key == s)))
            return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(request.BodyArgs)));

        if (request.Groups != null && request.Groups.Any() && request.Groups.Count > 0)
        {
            var subjectResult = template.EmailSubjectArgs.Count > 0 ? template.ProcessSubject(allSubjectArgs) : Result.Ok(template.EmailSubject);

            if (subjectResult.Failure)
                return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(EmailNotification.EmailSubject)));

            var bodyResult = template.EmailBodyArgs.Count > 0 ? template.ProcessBody(allBodyArgs) : Result.Ok(template.EmailBody);
            if (bodyResult.Failure) return Result.Fail<Guid>(ValidationErrors.Error.Invalid(nameof(EmailNotification.EmailBody)));

            foreach (var groupId in request.Groups)
                foreach (var email in _unitOfWork.EmailGroups.FindWithSpecificationPattern(new GetEmailGroupsSpecification(new EmailGroupId(groupId))).FirstOrDefault()?.EmailGroupEmails.ToList() ?? new())
                {
                    // The same rendered subject and body go to every recipient, and the first
                    // failed Create aborts the whole request before anything is staged.
                    var send = EmailNotification.Create(email.Email, subjectResult.Value, bodyResult.Value, batchId, request.Schedule, default);
                    if (send.Success)
                        emails.Add(send.Value);
                    else
                        return Result.Fail<Guid>(send.Error);
                }
        }

        foreach (var model in emails)
            await _unitOfWork.EmailNotifications.CreateAsync(model, cancellationToken);

        try
        {
            await _unitOfWork.SaveChangesAsync(cancellationToken);
        }
        catch (Exception exception)
        {
            // Errors thrown while saving are returned as a failed result with the exception
            // message.
            return Result.Fail<Guid>(ValidationErrors.Error.Create(exception.Message));
        }

        return Result.Ok(batchId);
    }
}
