/*
 * Builds the audit query. A null or empty search returns every audit; otherwise NewValues,
 * OldValues, Type or TableName must contain the text, ignoring case. Results are ordered by Id.
 */
using IAM.Application.Handlers;
using IAM.Domain.Base;

namespace IAM.Application.Specifications;

public class GetAuditsSpecification : BaseSpecification<Audit>
{
    public GetAuditsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.NewValues.ToLower().Contains(query.ToLower()) ||
                      item.OldValues.ToLower().Contains(query.ToLower()) ||
                      item.Type.ToLower().Contains(query.ToLower()) ||
                      item.TableName.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
