/*
 * Filters SMS templates on text in SmsMessage, ignoring case, and orders them by Id. A null or
 * empty text returns all templates.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;

namespace IAM.Application.Specifications;

public class GetSmsTemplatesSpecification : BaseSpecification<SmsTemplate>
{
    public GetSmsTemplatesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.SmsMessage.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
