// Stand-in for the sign-in service (the OpenIddict token server is not in these files): signs the caller in as the
// user whose id is given in the X-User-Id request header, with the claims that GetUserId / GetUserProfileId / GetUsername read.
using System.Security.Claims;
using System.Text.Encodings.Web;
using IAM.Domain.Domains;
using IAM.Shared.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;

namespace IAM.Api.Stubs;

public class HeaderAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger,
    UrlEncoder encoder, IServiceScopeFactory scopes)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "Header";
    public const string HeaderName = "X-User-Id";

    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        if (!Request.Headers.TryGetValue(HeaderName, out var userId) || string.IsNullOrEmpty(userId))
            return AuthenticateResult.NoResult();

        // a scope of its own: the request's DbContext (and the CurrentUserResolver it takes) is made after sign-in
        using var scope = scopes.CreateScope();
        var user = await scope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>().FindByIdAsync(userId!);
        if (user is null)
            return AuthenticateResult.Fail("Unknown user");

        var claims = new List<Claim>
        {
            new(ClaimTypes.NameIdentifier, user.Id),
            new(ClaimTypes.Name, user.UserName ?? user.Id)
        };
        if (user.UserProfileId.HasValue)
            claims.Add(new Claim(ClaimsPrincipalExtensions.UserProfileIdClaim, user.UserProfileId.Value.ToString()));

        return AuthenticateResult.Success(new AuthenticationTicket(
            new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName)), SchemeName));
    }
}
