/*
 * Filters email templates on text in the body or subject, ignoring case, and orders them by Id. A
 * null or empty text returns every template.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;

namespace IAM.Application.Specifications;

public class GetEmailTemplatesSpecification : BaseSpecification<EmailTemplate>
{
    public GetEmailTemplatesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.EmailBody.ToLower().Contains(query.ToLower()) ||
                      item.EmailSubject.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
