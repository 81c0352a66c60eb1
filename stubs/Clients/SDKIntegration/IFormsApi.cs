// Stand-in for the maker's SDKIntegration package (Mitatia Forms API client, not served): the Refit client of the Forms API.
using Refit;
using SDKIntegration.Models.Question;

namespace SDKIntegration;

/// <summary>Forms API; its base address comes from <see cref="MitatiaFormsApiSettings.BaseUrl"/>.</summary>
public interface IFormsApi
{
    /// <summary>The form template with this id.</summary>
    [Get("/forms/{id}")]
    Task<IApiResponse<FormTemplate>> GetFormTemplate(Guid id);
}
