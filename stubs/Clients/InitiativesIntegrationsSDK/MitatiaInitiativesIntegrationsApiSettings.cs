// Stand-in for the maker's InitiativesIntegrationsSDK package (Mitatia Initiatives API client, not served): its settings, bound from the "MitatiaInitiativesIntegrationsApiSettings" section.
namespace InitiativesIntegrationsSDK;

public class MitatiaInitiativesIntegrationsApiSettings
{
    /// <summary>Base address of the Initiatives API, e.g. http://127.0.0.1:5080.</summary>
    public string BaseUrl { get; set; }
}
