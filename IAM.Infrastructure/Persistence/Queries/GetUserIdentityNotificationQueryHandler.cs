/*
 * Returns a page of user identity notifications mapped to DTOs. The request's specification is run
 * through the unit of work once to count every match and again to fetch one page, which Mapster
 * projects into DTOs before the paginated result is built. No cache is used.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Interfaces;
using LazyCache;
using Mapster;
using MediatR;
using Microsoft.AspNetCore.Http;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Infrastructure.Persistence.Queries
{
    public class GetUserIdentityNotificationQueryHandler : IQueryHandler<GetUserIdentityNotificationQuery, 
        PaginatedList<UserIdentityNotificationDto>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IAppCache _cache;
        private readonly ISender _sender;
        private readonly HttpContext _httpContext;

        public GetUserIdentityNotificationQueryHandler(IUnitOfWork unitOfWork, IAppCache cache,
            IHttpContextAccessor contextAccessor, ISender sender)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sender = sender;
            _httpContext = contextAccessor.HttpContext;
        }

        public async Task<Result<PaginatedList<UserIdentityNotificationDto>>> Handle(
            GetUserIdentityNotificationQuery request, CancellationToken cancellationToken)
        {
            // Counting runs before Skip/Take so the total covers every page. Page 2 with PageCount
            // 10 skips 10 rows and takes at most 10; missing values default to page 1 and 10 per
            // page.
            var count = _unitOfWork.UserIdentityNotifications.FindWithSpecificationPattern(request.Specification).Count();
            var items = _unitOfWork.UserIdentityNotifications.FindWithSpecificationPattern(request.Specification)
                .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take(request.PageCount ?? 10);
            var result = items.ProjectToType<UserIdentityNotificationDto>().ToList();
            return Result.Ok(await PaginatedList<UserIdentityNotificationDto>.CreateAsync(result, count, request.Page ?? 1,
                request.PageCount ?? 10));
        }
    }
}
