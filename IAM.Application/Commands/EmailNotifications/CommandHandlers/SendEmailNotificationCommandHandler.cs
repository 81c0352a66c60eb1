/*
 * Sends stored email notifications through FluentEmail and records when each was sent. With a
 * notification id, it reads that row with Dapper, sends it as HTML and writes the sent timestamp
 * back with a direct SQL update. Without one, it sends every notification of the batch through the
 * unit of work and saves each success at once. A failed single send, or a request matching neither
 * path, ends in the generic invalid result at the bottom.
 */
using Dapper;
using FluentEmail.Core;
using IAM.Application.Commands.EmailNotifications.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using IAM.Shared.Ids;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.EmailNotifications.CommandHandlers;

public class SendEmailNotificationCommandHandler : ICommandHandler<SendEmailNotificationCommand, List<string>>
{
    private readonly IStringLocalizer<EmailNotification> _localizer;
    private readonly IFluentEmail _fluentEmail;
    private readonly IHostEnvironment _env;
    private readonly DapperContext _dapperContext;
    private readonly IUnitOfWork _unitOfWork;

    public SendEmailNotificationCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<EmailNotification> localizer, IFluentEmail fluentEmail, IHostEnvironment env, DapperContext dapperContext)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _fluentEmail = fluentEmail;
        _env = env;
        _dapperContext = dapperContext;
    }

    public async Task<Result<List<string>>> Handle(SendEmailNotificationCommand request, CancellationToken cancellationToken)
    {
        if (request.EmailNotificationId != EmailNotificationId.Empty)
        {
            // The connection is opened for every request that passes the first check, but only the
            // single-notification path uses it.
            using var connection = _dapperContext.CreateConnection();

            if (request.EmailNotificationId != null)
            {
                var dto = await connection.QuerySingleOrDefaultAsync<EmailNotificationDto>("SELECT * FROM Noti_EmailNotifications WHERE Id = @Id", new { Id = request.EmailNotificationId.Value.ToString() });

                if (dto == null)
                    return Result.Fail<List<string>>(ValidationErrors.Error.Invalid(nameof(EmailNotification)));

                // Only the id, address, subject, body and batch id come from the row; the other
                // constructor arguments are null or default.
                var email = new EmailNotification(new EmailNotificationId(dto.Id), dto.Email, dto.EmailSubject, dto.EmailBody, dto.NotificationBatchId, null, default, null, null);
                var notification = await _fluentEmail.To(email?.Email).Subject(email?.EmailSubject).Body(email?.EmailBody, true).SendAsync();

                if (notification.Successful)
                {
                    // Sent() runs before the update, which writes the SentTimeStamp value as it
                    // stands afterwards.
                    email?.Sent();

                    if (email != null)
                    {
                        const string sql = @"UPDATE Noti_EmailNotifications SET SentTimeStamp = @SentTimeStamp WHERE Id = @Id";

                        if (await connection.ExecuteAsync(sql, new
                            {
                                email.SentTimeStamp,
                                Id = email.Id.Value
                            }) > 0)
                            return Result.Ok(new List<string> { email.Email });
                        // Zero affected rows is reported as an invalid notification, even though
                        // the email has already gone out.
                        return Result.Fail<List<string>>(ValidationErrors.Error.Invalid(nameof(EmailNotification)));
                    }
                }
            }
            else
            {
                if (request.BatchId != Guid.Empty)
                {
                    var emails = (await _unitOfWork.EmailNotifications.GetAllAsync(s => s.NotificationBatchId == request.BatchId, true)).ToList();

                    var failed = new List<string>();

                    foreach (var email in emails)
                    {
                        // The injected FluentEmail instance is reused for every message, and To()
                        // appends recipients; without this clear, each email would also go to
                        // every earlier address.
                        _fluentEmail.Data.ToAddresses.Clear();
                        var notification = await _fluentEmail.To(email.Email).Subject(email.EmailSubject).Body(email.EmailBody, true).SendAsync();

                        if (notification.Successful)
                        {
                            email.Sent();
                            _unitOfWork.EmailNotifications.Update(email);
                            // Saving after each success keeps the sent timestamps of earlier
                            // messages even if a later send fails.
                            await _unitOfWork.SaveChangesAsync();
                        }
                        else
                        {
                            failed.Add(email.Email);
                        }
                    }

                    // Any failed address fails the whole result, with the failed addresses joined
                    // by commas, for example a,b; an empty batch returns an empty success list.
                    if (failed.Any())
                        return Result.Fail<List<string>>(ValidationErrors.Error.Invalid(string.Join(",", failed)));
                    return Result.Ok(emails.Select(s => s.Email).ToList());
                }
            }
        }

        return Result.Fail<List<string>>(ValidationErrors.Error.Invalid(nameof(EmailNotification)));
    }
}
