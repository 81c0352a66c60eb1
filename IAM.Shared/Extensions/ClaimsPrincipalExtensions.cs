/*
 * Reads the caller's identity from claims; each value falls back to the short JWT claim name when
 * the ClaimTypes one is absent.
 */
using System.Security.Claims;
using IAM.Shared.Ids;

namespace IAM.Shared.Extensions;

public static class ClaimsPrincipalExtensions
{
    public const string UserProfileIdClaim = "UserProfileId";

    public static string GetUserId(this ClaimsPrincipal user) =>
        user.FindFirstValue(ClaimTypes.NameIdentifier) ?? user.FindFirstValue("sub");

    public static string GetUsername(this ClaimsPrincipal user) =>
        user.FindFirstValue(ClaimTypes.Name) ?? user.FindFirstValue("name");

    /// <summary>
    /// A missing or non-GUID UserProfileId claim yields UserProfileId.Empty rather than throwing.
    /// </summary>
    public static UserProfileId GetUserProfileId(this ClaimsPrincipal user) =>
        Guid.TryParse(user.FindFirstValue(UserProfileIdClaim), out var id) ? new UserProfileId(id) : UserProfileId.Empty;
}
