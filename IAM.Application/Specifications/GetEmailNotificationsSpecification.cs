using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications
{
    /// <summary>
    /// Get Email Notifications Specification
    /// </summary>
    public class GetEmailNotificationsSpecification : BaseSpecification<EmailNotification>
    {
    }
}
