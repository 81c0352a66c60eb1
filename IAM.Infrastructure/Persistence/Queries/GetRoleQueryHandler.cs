/*
 * Returns roles as a paged list. The request's specification is applied directly through the
 * repository with no caching, and the page is built from that result.
 */
using System.Threading;
using System.Threading.Tasks;
using IAM.Application;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using LazyCache;
using MediatR;
using Microsoft.AspNetCore.Http;

namespace IAM.Infrastructure.Persistence.Queries;

    public class GetRoleQueryHandler : IQueryHandler<GetRoleQuery, PaginatedList<UserIdentityRole>>, IRequestHandler<GetRoleQuery, Result<PaginatedList<UserIdentityRole>>>
    {
        private readonly IAppCache _cache;
        private readonly HttpContext _httpContext; 
        private readonly IUnitOfWork _unitOfWork;

        public GetRoleQueryHandler(IUnitOfWork unitOfWork,IAppCache cache, IHttpContextAccessor contextAccessor)
        {
            _unitOfWork = unitOfWork; 
            _cache = cache;
            // The HttpContext is captured once, when the handler is created.
            _httpContext = contextAccessor.HttpContext;
        }

        public async Task<Result<PaginatedList<UserIdentityRole>>> Handle(GetRoleQuery request, CancellationToken cancellationToken)
        {
       
                // Every call goes to the role repository; nothing here is cached.
                var items = _unitOfWork.Roles.FindWithSpecificationPattern(request.Specification);
                // No total is passed in, so PaginatedList builds the page from the whole result.
                // Page and PageCount default to 1 and 10.
                return Result.Ok(await PaginatedList<UserIdentityRole>.CreateAsync(items,
                    request.Page ?? 1, request.PageCount ?? 10));
            }
    }
