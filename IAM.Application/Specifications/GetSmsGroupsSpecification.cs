/*
 * Builds SMS-group queries by search text or by id, ordered by Id, and loads each group's
 * SmsGroupMobiles. A null or empty text keeps every group; otherwise Name or Description must
 * contain it, ignoring case.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetSmsGroupsSpecification : BaseSpecification<SmsGroup>
{
    public GetSmsGroupsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower()) ||
                      item.Description.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.SmsGroupMobiles);
    }

    public GetSmsGroupsSpecification(SmsGroupId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.SmsGroupMobiles);
    }
}
