/*
 * Carries a mobile number and the code to check as an SMS one-time code.
 */
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.SmsNotifications.Commands;

public class VerifySmsOtpCommand:ICommand
{
    public VerifySmsOtpCommand(string mobile,string code)
    {
        Mobile = mobile;
        Code = code;
    }

    public string Mobile { get; set; }
    
    public string Code { get; set; }
}
