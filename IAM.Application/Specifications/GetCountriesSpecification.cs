/*
 * Builds country queries by search text or by id, ordered by Id. Each country's regions are
 * loaded, and the string path also loads those regions' cities.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetCountriesSpecification : BaseSpecification<Country>
{
    /// <summary>
    /// A null or empty query keeps all countries; otherwise Name or NameAlt must contain it,
    /// ignoring case.
    /// </summary>
    public GetCountriesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower()) 
                      || item.NameAlt.ToLower().Contains(query.ToLower())
        )
    {
        AddInclude(s => s.Regions);
        AddInclude("Regions.Cities");
        AddOrderBy(s => s.Id);
    }

    public GetCountriesSpecification(CountryId id) :
        base(item => item.Id == id)
    {
        AddInclude(s => s.Regions);
        AddInclude("Regions.Cities");
        AddOrderBy(s => s.Id);
    }
}
