/*
 * Sends stored SMS notifications through a REST SMS endpoint, either one notification by id or
 * every notification in a batch. Each message that the endpoint accepts is marked sent and saved
 * right away. The result lists the phone numbers that were sent, or for a batch the numbers that
 * failed. One request object is built with the shared form fields and reused for every message.
 */
using Microsoft.Extensions.Localization;
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using RestSharp;
using System.Reflection.Metadata;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Settings;

namespace IAM.Application.Commands.SmsNotifications.CommandHandlers
{
    public class SendSmsNotificationCommandHandler :
        ICommandHandler<SendSmsNotificationCommand, List<string>>
    {
        private readonly IStringLocalizer<SmsNotification> _localizer;
        private readonly SmsOptions _smsOptions;
        private readonly IUnitOfWork _unitOfWork;

        public SendSmsNotificationCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<SmsNotification> localizer, SmsOptions smsOptions)
        {
            _unitOfWork = unitOfWork;
            _localizer = localizer;
            _smsOptions = smsOptions;
        }

        public async Task<Result<List<string>>> Handle(SendSmsNotificationCommand request, CancellationToken cancellationToken)
        {
            // MaxTimeout of -1 sets no client-side limit, so a call waits until the endpoint
            // answers or the token is cancelled.
            var options = new RestClientOptions(_smsOptions.BaseUrl)
            {
                MaxTimeout = -1
            };
            var client = new RestClient(options);
            var restRequest = new RestRequest("/rest/SMS/messages", Method.Post);
            restRequest.AddHeader("Accept", "application/json");
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddParameter("AppSid", _smsOptions.SmsKey);
            restRequest.AddParameter("SenderID", "GARNOFEN");
            restRequest.AddParameter("responseType", "JSON");
            restRequest.AddParameter("baseEncode", "true");
            restRequest.AddParameter("statusCallback", "sent");
            restRequest.AddParameter("async", "false");

            // A non-empty notification id takes precedence; the batch id is consulted only when no
            // id is given.
            if (request.SmsNotificationId != null && request.SmsNotificationId != SmsNotificationId.Empty)
            {
                var sms = await _unitOfWork.SmsNotifications.GetByIdAsync(request.SmsNotificationId);
                restRequest.AddParameter("Body", sms.Message);
                restRequest.AddParameter("Recipient", sms.PhoneNumber);
                restRequest.AddParameter("CorrelationID", sms.NotificationBatchId.ToString());

                var response = await client.ExecuteAsync(restRequest, cancellationToken);
                // An unsuccessful single send skips the else branch and falls through to the
                // generic SmsNotification failure below, leaving the record unsent.
                if (response.IsSuccessful)
                {
                    sms.Sent();
                    _unitOfWork.SmsNotifications.Update(sms);
                    await _unitOfWork.SaveChangesAsync();
                    return Result.Ok(new List<string> { sms.PhoneNumber });
                }
            }
            else if (request.BatchId != null && request.BatchId != Guid.Empty)
            {
                // The second argument to GetAllAsync is passed as true; its effect depends on the
                // repository.
                var notifications = (await _unitOfWork.SmsNotifications.GetAllAsync(s => s.NotificationBatchId == request.BatchId, true)).ToList();
                var failed = new List<string>();

                foreach (var sms in notifications)
                {
                    // AddOrUpdateParameter replaces the previous message's values on the reused
                    // request; plain AddParameter would pile up duplicate Body and Recipient
                    // fields.
                    restRequest.AddOrUpdateParameter("Body", sms.Message);
                    restRequest.AddOrUpdateParameter("Recipient", sms.PhoneNumber);
                    restRequest.AddOrUpdateParameter("CorrelationID", sms.NotificationBatchId.ToString());

                    var response = await client.ExecuteAsync(restRequest, cancellationToken);
                    if (response.IsSuccessful)
                    {
                        sms.Sent();
                        _unitOfWork.SmsNotifications.Update(sms);
                        // Each success is saved on its own, so messages sent before a later
                        // failure stay marked sent.
                        await _unitOfWork.SaveChangesAsync();
                    }
                    else
                    {
                        failed.Add(sms.PhoneNumber);
                    }
                }

                // Any failure fails the whole batch, and the failed numbers are joined with commas
                // into the error; for example, two failures give "n1,n2".
                if (failed.Any())
                    return Result.Fail<List<string>>(Error.Invalid(string.Join(",", failed)));

                return Result.Ok(notifications.Select(s => s.PhoneNumber).ToList());
            }

            // This is reached when neither id is set or when a single send is rejected.
            return Result.Fail<List<string>>(Error.Invalid("SmsNotification"));
        }
    }
}
