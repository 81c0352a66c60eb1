/*
 * Builds language queries by id or by search text, ordered by Id. A null or empty text keeps all
 * languages; otherwise Name must contain it, ignoring case.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetLanguagesSpecification : BaseSpecification<Language>
{
    public GetLanguagesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }

    public GetLanguagesSpecification(LanguageId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
    }
}
