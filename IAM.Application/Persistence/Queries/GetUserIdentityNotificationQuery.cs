/*
 * MediatR request asking for a paginated list of UserIdentityNotificationDto results, carrying a
 * UserIdentityNotification specification plus a page number and page size.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Persistence.Queries;

public class GetUserIdentityNotificationQuery:IQuery<PaginatedList<UserIdentityNotificationDto>>, IRequest<Result<PaginatedList<UserIdentityNotificationDto>>>
{
    public GetUserIdentityNotificationQuery(
        ISpecification<UserIdentityNotification> specification,int? page,int? pageCount)
    {
        Specification = specification;
        // These assignments overwrite the defaults of 1 and 10, so null arguments produce null
        // values.
        Page=page;
        PageCount=pageCount;
    }
    public ISpecification<UserIdentityNotification> Specification { get; set; }

    public int? Page { get; set; } = 1;

    public int? PageCount { get; set; } = 10;
}
