/*
 * SMTP host, port and login credentials for sending email, each marked Required for
 * data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;

namespace IAM.Application.Settings;

public class NotificationServiceEmailSettings
{
    [Required] public string Smtp { get; set; }
    [Required] public int Port { get; set; }
    [Required] public string EmailUsername { get; set; }
    [Required] public string EmailPassword { get; set; }
}
