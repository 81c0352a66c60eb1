/*
 * Selects a user's form submissions through the UserId on each submission's InitiativeRegister,
 * ordered by Id, with that register loaded.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetFormSubmissionsSpecification : BaseSpecification<FormSubmission>
{
    public GetFormSubmissionsSpecification(UserId userId) :
        base(item => item.InitiativeRegister.UserId == userId.Value)
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.InitiativeRegister);
    }
}
