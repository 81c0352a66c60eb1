using IAM.Application.Handlers;
using IAM.Domain.Domains;

namespace IAM.Application.Specifications;

public class GetTechnicalsSpecification : BaseSpecification<Technical>
{
    public GetTechnicalsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }
}
