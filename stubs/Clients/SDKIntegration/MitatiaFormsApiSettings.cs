// Stand-in for the maker's SDKIntegration package (Mitatia Forms API client, not served): its settings, bound from the "MitatiaFormsApiSettings" section.
namespace SDKIntegration;

public class MitatiaFormsApiSettings
{
    /// <summary>Base address of the Forms API, e.g. http://127.0.0.1:5080.</summary>
    public string BaseUrl { get; set; }
}
