/*
 * Builds job-location queries by id or by search text, ordered by Id. A null or empty text keeps
 * every location; otherwise Name must contain it, ignoring case.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetJobLocationsSpecification : BaseSpecification<JobLocation>
{
    public GetJobLocationsSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.Name.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
    }

    public GetJobLocationsSpecification(JobLocationId id) :
        base(item => item.Id == id)
    {
        AddOrderBy(s => s.Id);
    }
}
