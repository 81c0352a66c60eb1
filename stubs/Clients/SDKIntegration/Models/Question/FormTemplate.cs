// Stand-in for the maker's SDKIntegration package (Mitatia Forms API client, not served): the form template that IFormsApi returns.
namespace SDKIntegration.Models.Question;

public class FormTemplate
{
    public Guid Id { get; set; }
}
