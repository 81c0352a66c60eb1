/*
 * Builds city queries for the base specification, either by search text or by id, and orders both
 * by Id.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetCitiesSpecification : BaseSpecification<City>
{
    /// <summary>
    /// A null or empty query keeps all cities; otherwise Name or NameAlt must contain it, ignoring
    /// case.
    /// </summary>
    public GetCitiesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower()) ||
                      item.NameAlt.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }

    public GetCitiesSpecification(CityId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
    }
}
