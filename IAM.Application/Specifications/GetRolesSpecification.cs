/*
 * Builds role queries in two ways. A search on Name ignores case, is ordered by Id and keeps every
 * role when the text is null or empty. A lookup by id compares with id.Value and sets no order.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetRolesSpecification : BaseSpecification<UserIdentityRole>
{
    public GetRolesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
    
    public GetRolesSpecification(RoleId id) : base(s => s.Id == id.Value)
    {
    }
}
