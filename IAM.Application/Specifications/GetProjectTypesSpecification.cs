/*
 * Builds project-type queries by id or by search text, ordered by Id. A null or empty text keeps
 * every type; otherwise Name must contain it, ignoring case.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetProjectTypesSpecification : BaseSpecification<ProjectType>
{
    public GetProjectTypesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }

    public GetProjectTypesSpecification(ProjectTypeId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
    }
}
