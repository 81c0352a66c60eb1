/*
 * Builds educational-entity queries by id or by search text, ordered by Id. A null or empty text
 * keeps every entity; otherwise Name must contain it, ignoring case.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetEducationalEntitiesSpecification : BaseSpecification<EducationalEntity>
{
    public GetEducationalEntitiesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }

    public GetEducationalEntitiesSpecification(EducationalEntityId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
    }
}
