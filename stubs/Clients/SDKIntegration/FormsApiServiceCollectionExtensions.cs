// Stand-in for the maker's SDKIntegration package (Mitatia Forms API client, not served): registers IFormsApi as a Refit client.
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace SDKIntegration;

public static class FormsApiServiceCollectionExtensions
{
    /// <summary>Registers <paramref name="settings"/> and <see cref="IFormsApi"/>, sent to <see cref="MitatiaFormsApiSettings.BaseUrl"/>.</summary>
    public static IServiceCollection SetupFormsApi(this IServiceCollection services, MitatiaFormsApiSettings settings)
    {
        services.AddSingleton(settings);
        services.AddRefitGeneratedClient<IFormsApi>()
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
