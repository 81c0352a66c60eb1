// Stand-in for the maker's InitiativesIntegrationsSDK package (Mitatia Initiatives API client, not served): registers IInitiativeIntegrationsApi as a Refit client.
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace InitiativesIntegrationsSDK;

public static class InitiativesIntegrationsApiServiceCollectionExtensions
{
    /// <summary>Registers <paramref name="settings"/> and <see cref="IInitiativeIntegrationsApi"/>, sent to <see cref="MitatiaInitiativesIntegrationsApiSettings.BaseUrl"/>.</summary>
    public static IServiceCollection SetupInitiativesIntegrationsApi(this IServiceCollection services, MitatiaInitiativesIntegrationsApiSettings settings)
    {
        services.AddSingleton(settings);
        services.AddRefitGeneratedClient<IInitiativeIntegrationsApi>()
            .ConfigureHttpClient(client =>
            {
                if (!string.IsNullOrWhiteSpace(settings.BaseUrl))
                {
                    client.BaseAddress = new Uri(settings.BaseUrl);
                }
            });
        return services;
    }
}
