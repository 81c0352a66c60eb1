/*
 * Returns the signed-in user's selected identity containers as a paged list. It finds the user by
 * the id from the current request's claims. It then makes one UserIdentityDto per selected
 * container. Each DTO repeats the user's profile fields and holds only that one container.
 */
using IAM.Application.Dto;
using IAM.Application.Persistence.Queries;
using IAM.Application;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LazyCache;
using Mapster;
using IAM.Application.Interfaces;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using Microsoft.IdentityModel.Logging;
using Newtonsoft.Json;

namespace IAM.Infrastructure.Persistence.Queries
{
    public class GetUserIdentityContainersQueryHandler : IQueryHandler<GetUserIdentityContainersQuery,
        PaginatedList<UserIdentityDto>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IAppCache _cache;
        private readonly ISender _sender;
        private readonly HttpContext _httpContext;

        public GetUserIdentityContainersQueryHandler(IUnitOfWork unitOfWork,
            IAppCache cache, IHttpContextAccessor contextAccessor, ISender sender)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sender = sender;
            // The HttpContext is read once here, so Handle sees the request that was active when
            // the handler was built.
            _httpContext = contextAccessor.HttpContext;
        }

        public async Task<Result<PaginatedList<UserIdentityDto>>> Handle(GetUserIdentityContainersQuery request,
            CancellationToken cancellationToken)
        {
            // Of the users matching the specification, only the first is used.
            var user = _unitOfWork.Users.FindWithSpecificationPattern(
                new GetUsersSpecification(new UserId(_httpContext?.User.GetUserId()), true)).FirstOrDefault();


            // This projection is deferred, so ToList and Count below each run the mapping over the
            // containers.
            var result = user.UserIdentitySelectedContainers.Select(s =>
            {
                // HasProfilePhoto is true only when the photo bytes are non-null and non-empty.
                var userIdentityApplicationDto = new UserIdentityDto
                {
                    Id = user.Id,
                    FullName = user.FullName,
                    FullNameAlt = user.FullNameAlt,
                    UserName = user.UserName,
                    NationalId = user.NationalId,
                    Email = user.Email,
                    HasProfilePhoto = user.ProfilePhoto != null && user.ProfilePhoto.Length > 0,
                    LockoutEnd = user.LockoutEnd,
                    UserIdentitySelectedContainers = { new UserIdentitySelectedContainerDto
                    {
                        // Each DTO's container collection gets exactly one entry, built from the
                        // current container.
                        UserId = s.UserId,
                        IdsApplicationId = s.IdsApplicationId,
                        IdsContainerId = s.IdsContainerId,
                        IdsContainer = s.IdsContainer.Adapt<IdsContainerDto>()
                    } },
                };
                return userIdentityApplicationDto;
            });
          

            // Paging defaults fill in missing values: with Page and PageCount both null and 25
            // containers, page 1 of size 10 is requested with a total of 25.
            return Result.Ok(await PaginatedList<UserIdentityDto>.CreateAsync(result.ToList(),
                result.Count(),
                request.Page ?? 1, request.PageCount ?? 10));
        }
    }
}
