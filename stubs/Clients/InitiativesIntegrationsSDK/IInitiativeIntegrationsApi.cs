// Stand-in for the maker's InitiativesIntegrationsSDK package (Mitatia Initiatives API client, not served): the Refit client of the Initiatives API.
using InitiativesIntegrationsSDK.Models;
using Refit;

namespace InitiativesIntegrationsSDK;

/// <summary>Initiatives API; its base address comes from <see cref="MitatiaInitiativesIntegrationsApiSettings.BaseUrl"/>.</summary>
public interface IInitiativeIntegrationsApi
{
    /// <summary>The initiative publish with this id.</summary>
    [Get("/initiatives/publishes/{id}")]
    Task<IApiResponse<InitiativePublish>> GetInitiativePublish(Guid id);
}
