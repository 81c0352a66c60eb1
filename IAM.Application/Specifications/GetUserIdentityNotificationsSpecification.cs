/*
 * Builds notification queries in two ways. A search on Message or Title ignores case, is ordered
 * by Id and keeps all notifications when the text is null or empty. The other form returns one
 * user's notifications.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetUserIdentityNotificationsSpecification : BaseSpecification<UserIdentityNotification>
{
    public GetUserIdentityNotificationsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Message.ToLower().Contains(query.ToLower()) ||
                      item.Title.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
    
    /// <summary>
    /// Matches on id.Value and orders by TimeOffset instead of Id.
    /// </summary>
    public GetUserIdentityNotificationsSpecification(UserId id) :
        base(s => s.UserId == id.Value)
    {
        AddOrderBy(s => s.TimeOffset);
    }
}
