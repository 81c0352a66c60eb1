/*
 * Gives the current caller's claims principal, possibly null, and their authentication state.
 */
using System.Security.Claims;

namespace IAM.Application.Interfaces
{
    public interface ICurrentUserResolver
    {
        ClaimsPrincipal? CurrentUser { get; }
        bool IsAuthenticated { get; }
    }
}
