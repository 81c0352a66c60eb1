/*
 * Lists the applications the current user can reach, each with its role containers, localized to
 * the current thread's culture. The user is looked up by the id read from the HTTP context's
 * claims, and the user's containers are grouped by their application. Each group becomes one
 * application DTO whose name, container names and role names are picked by language, and whose
 * containers are flagged when the user has selected them. The whole list and its count are wrapped
 * in a paginated result.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using LazyCache;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using OpenIddict.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Infrastructure.Persistence.Queries
{
    public class GetUserIdentityApplicationQueryHandler : IQueryHandler<GetUserIdentityApplicationQuery,
        PaginatedList<UserIdentityApplicationDto>>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IAppCache _cache;
        private readonly ISender _sender;
        private readonly HttpContext _httpContext;

        public GetUserIdentityApplicationQueryHandler(IUnitOfWork unitOfWork, IAppCache cache,
            IHttpContextAccessor contextAccessor, ISender sender)
        {
            _unitOfWork = unitOfWork;
            _cache = cache;
            _sender = sender;
            // HttpContext is captured once at construction, so the handler reads the user of the
            // request it was created for.
            _httpContext = contextAccessor.HttpContext;
        }

        public async Task<Result<PaginatedList<UserIdentityApplicationDto>>> Handle(
            GetUserIdentityApplicationQuery request, CancellationToken cancellationToken)
        {
            var userId = _httpContext?.User.GetUserId();

            var user = _unitOfWork.Users.FindWithSpecificationPattern(
                new GetUsersSpecification(new UserId(userId), true)).FirstOrDefault();


            // Only the language part of the culture name is kept: "ar-SA" gives "ar", "en-US"
            // gives "en".
            var cult = System.Threading.Thread.CurrentThread.CurrentCulture.Name.Split('-')[0];

            var userIdentityApplications = user.Containers.GroupBy(s => s.IdsApplication)
                .Select(s =>
                {
                    var userIdentityApplicationDto = new UserIdentityApplicationDto
                    {
                        Id = s.Key.Id
                    };
                    // DisplayNames holds a JSON object of language to name. When no key matches,
                    // FirstOrDefault yields a default pair whose Value is null, so the name falls
                    // back to DisplayName.
                    userIdentityApplicationDto.Name =
                        JsonConvert.DeserializeObject<Dictionary<string, string>>(s.Key.DisplayNames)
                            ?.FirstOrDefault(d => d.Key == cult).Value ?? s.Key.DisplayName;
                    userIdentityApplicationDto.Logo = s.Key.Logo ?? "storage/logos/no-image.svg";
                    userIdentityApplicationDto.Url = s.Key.Url;
                    userIdentityApplicationDto.IdsApplicationRoleContainers = s.ToList().Select(d =>
                    {
                        var userIdentityApplicationContainerDto = new UserIdentityApplicationContainerDto
                        {
                            Id = d.Id.Value
                        };
                        // Arabic culture shows Name; any other language shows NameAlt, or Name
                        // when NameAlt is null. Role names follow the same rule.
                        userIdentityApplicationContainerDto.Name = cult.ToLower() == "ar" ? d.Name : d.NameAlt ?? d.Name;
                        userIdentityApplicationContainerDto.Roles = d.IdsApplicationRoleContainers.Select(x =>
                                cult.ToLower() == "ar"
                                    ? x.IdsApplicationRole.Name
                                    : x.IdsApplicationRole.NameAlt ?? x.IdsApplicationRole.Name)
                            .ToList();
                        // A container is marked selected when any of the user's selected-container
                        // entries carries its id.
                        userIdentityApplicationContainerDto.Selected = user
                            .UserIdentitySelectedContainers
                            .Any(c => c.IdsContainerId == d.Id);
                        return userIdentityApplicationContainerDto;
                    }).ToList();
                    return userIdentityApplicationDto;
                });


            // No Skip/Take is applied here; the full list is passed to CreateAsync. Count
            // re-enumerates the lazy query, so the projection and JSON parsing run a second time.
            var result = userIdentityApplications.ToList();
            var count = userIdentityApplications.Count();
            return Result.Ok(await PaginatedList<UserIdentityApplicationDto>.CreateAsync(result, count, request.Page ?? 1,
                request.PageCount ?? 10));
        }
    }
}
