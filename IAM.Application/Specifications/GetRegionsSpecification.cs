/*
 * Builds region queries by search text or by id, ordered by Id, and loads each region's cities.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetRegionsSpecification : BaseSpecification<Region>
{
    /// <summary>
    /// A null or empty query keeps all regions; otherwise Name or NameAlt must contain it, ignoring
    /// case.
    /// </summary>
    public GetRegionsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower()) 
                      || item.NameAlt.ToLower().Contains(query.ToLower())
        )
    {
        AddInclude(s => s.Cities);
        AddOrderBy(s => s.Id);
    }

    public GetRegionsSpecification(RegionId id) :
        base(item => item.Id == id)
    {
        AddInclude(s => s.Cities);
        AddOrderBy(s => s.Id);
    }
}
