/*
 * Sends Identity UI emails through FluentEmail: each call sets the recipient, the subject and an
 * HTML body, and returns the send task without awaiting it.
 */
using Microsoft.AspNetCore.Identity.UI.Services;
using FluentEmail.Core;

namespace IAM.Infrastructure.Implementations;

public class EmailSender : IEmailSender
{
    private readonly IFluentEmail _fluentEmail;

    public EmailSender(IFluentEmail fluentEmail)
    {
        _fluentEmail = fluentEmail;
    }

    public Task SendEmailAsync(string email, string subject, string htmlMessage)
    {
        return _fluentEmail
                .To(email)
                .Subject(subject)
                .Body(htmlMessage, true)
                .SendAsync();
    }
}
