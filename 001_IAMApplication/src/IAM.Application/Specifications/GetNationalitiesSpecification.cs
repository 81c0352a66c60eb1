using IAM.Application.Handlers;
using IAM.Domain.Domains;

namespace IAM.Application.Specifications;

public class GetNationalitiesSpecification : BaseSpecification<Nationality>
{
    public GetNationalitiesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower()) ||
                      item.NameAlt.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
