/*
 * Captures the current HTTP request's user once, in the constructor, and exposes it with an
 * authenticated flag. With no HTTP context, no identity or an unauthenticated identity,
 * CurrentUser stays null and IsAuthenticated stays false. Neither value changes after
 * construction.
 */
using System.Security.Claims;
using IAM.Application.Interfaces;
using Microsoft.AspNetCore.Http;

namespace IAM.Infrastructure.Persistence.Ef.Implementations
{
    public class CurrentUserResolver : ICurrentUserResolver
    {
        public ClaimsPrincipal CurrentUser { get; }
        public bool IsAuthenticated { get; }

        public CurrentUserResolver(IHttpContextAccessor httpContextAccessor)
        {
            IsAuthenticated = false;
            if (httpContextAccessor.HttpContext != null
                && httpContextAccessor.HttpContext.User.Identity != null
                && httpContextAccessor.HttpContext.User.Identity != null
                && httpContextAccessor.HttpContext.User.Identity.IsAuthenticated)
            {
                CurrentUser = httpContextAccessor.HttpContext.User;
                IsAuthenticated = httpContextAccessor.HttpContext.User.Identity.IsAuthenticated;
            }
        }
    }
}
