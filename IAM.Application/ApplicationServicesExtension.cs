/*
 * Registers application-layer services on the container: one DapperContext built right away from
 * configuration, then the forms and initiatives-integrations SDK clients. Each settings object is
 * bound from its configuration section once, here, and handed to the SDK's setup call, so a
 * missing section leaves that object's default values.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SDKIntegration;
using InitiativesIntegrationsSDK;

namespace IAM.Application
{
    public static class ApplicationServicesExtension
    {
        public static IServiceCollection AddApplicationServices(this IServiceCollection services,
            IConfiguration configuration)
        {
            services.AddSingleton(new DapperContext(configuration));
            
            var mitatiaFormsApiSettings = new MitatiaFormsApiSettings();
            configuration.GetSection("MitatiaFormsApiSettings").Bind(mitatiaFormsApiSettings);
            services.SetupFormsApi(mitatiaFormsApiSettings);
            
            var mitatiaInitiativesIntegrationsApiSettings = new MitatiaInitiativesIntegrationsApiSettings();
            configuration.GetSection("MitatiaInitiativesIntegrationsApiSettings").Bind(mitatiaInitiativesIntegrationsApiSettings);
            services.SetupInitiativesIntegrationsApi(mitatiaInitiativesIntegrationsApiSettings);
            
            return services;
        }
    }
}
