/*
 * MediatR request asking for a paginated list of UserIdentityDto results, carrying a UserIdentity
 * specification plus a page number and page size.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using MediatR;
namespace IAM.Application.Persistence.Queries;

public class GetUserIdentityContainersQuery:IQuery<PaginatedList<UserIdentityDto>>, IRequest<Result<PaginatedList<UserIdentityDto>>>
{
    public GetUserIdentityContainersQuery(
        ISpecification<UserIdentity> specification,int? page,int? pageCount)
    {
        Specification = specification;
        // The constructor runs after the property initializers, so passing null here leaves Page
        // or PageCount null instead of 1 or 10.
        Page=page;
        PageCount=pageCount;
    }
    public ISpecification<UserIdentity> Specification { get; set; }

    public int? Page { get; set; } = 1;

    public int? PageCount { get; set; } = 10;
}
