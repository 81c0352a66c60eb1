/*
 * Builds IdsApplication queries in three ways. The first searches Url, DisplayName and
 * DisplayNames, ignoring case, and orders by Id. The other two look up by id or by client id.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetIdsApplicationsSpecification : BaseSpecification<IdsApplication>
{
    public GetIdsApplicationsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Url.ToLower().Contains(query.ToLower()) ||
                      item.DisplayName.ToLower().Contains(query.ToLower()) ||
                      item.DisplayNames.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
    
    /// <summary>
    /// Compares against id.Value and sets no ordering. Roles load only when the flag is true; null
    /// and false both skip them.
    /// </summary>
    public GetIdsApplicationsSpecification(IdsApplicationId id, bool? includeIdsApplicationRoles = null) :
        base(s => s.Id == id.Value)
    {
        if (includeIdsApplicationRoles == true)
        {
            AddInclude(s => s.IdsApplicationRoles);
        }
    }

    /// <summary>
    /// The client id must match exactly as given. Role loading follows the same rule: only a true
    /// flag loads them.
    /// </summary>
    public GetIdsApplicationsSpecification(string clientId, bool? includeIdsApplicationRoles = null) :
        base(s => s.ClientId == clientId)
    {
        if (includeIdsApplicationRoles == true)
        {
            AddInclude(s => s.IdsApplicationRoles);
        }
    }
}
