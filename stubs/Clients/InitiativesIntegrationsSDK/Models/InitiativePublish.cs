// Stand-in for the maker's InitiativesIntegrationsSDK package (Mitatia Initiatives API client, not served): the initiative publish that IInitiativeIntegrationsApi returns.
namespace InitiativesIntegrationsSDK.Models;

public class InitiativePublish
{
    public Guid Id { get; set; }

    public bool IsRegistrationClosed { get; set; }
}
