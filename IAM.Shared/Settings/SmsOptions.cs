namespace IAM.Shared.Settings;

/// <summary>
/// SMS gateway (Unifonic) settings
/// </summary>
public class SmsOptions
{
    /// <summary>
    /// The key for the SMS gateway. Treat it as a credential.
    /// </summary>
    public string SmsKey { get; set; }
    public string BaseUrl { get; set; }
}
