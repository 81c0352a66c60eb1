/*
 * Carries the mobile number an SMS one-time code is requested for.
 */
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class CreateSmsOtpCommand:ICommand
{
    public CreateSmsOtpCommand(string mobile)
    {
        Mobile = mobile;
    }

    public string Mobile { get; set; }
}
