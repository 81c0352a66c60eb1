using IAM.Application.Handlers;
using IAM.Domain.Domains;

namespace IAM.Application.Specifications;

public class GetRelationTypesSpecification : BaseSpecification<RelationType>
{
    public GetRelationTypesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
