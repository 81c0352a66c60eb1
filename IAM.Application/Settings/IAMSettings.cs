/*
 * Application options for login redirection, site addresses, whether registration is open, and the
 * template ids used for email and SMS one-time codes and password reset.
 */
namespace IAM.Application.Settings;

public class IAMSettings
{
    public string LoginRedirect { get; set; } = "https://academy.example";
    public string LandingUrl { get; set; } = "https://academy.example";
    public string PortalUrl { get; set; } = "https://portal.academy.example";
    public bool OpenRegister { get; set; }
    public Guid? EmailOtpTemplate { get; set; }
    public Guid? EmailForgetPasswordTemplate { get; set; }
    public Guid? SmsOtpTemplate { get; set; }
    /// <summary>
    /// Defaults to the $$code$$ token name when configuration does not set it.
    /// </summary>
    public string SmsOtpTemplateCodeArg { get; set; } = "$$code$$";
}
