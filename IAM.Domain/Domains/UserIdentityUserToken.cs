/*
 * Authentication token record type for users keyed by string ids.
 */
using Microsoft.AspNetCore.Identity;

namespace IAM.Domain.Domains;

public class UserIdentityUserToken:IdentityUserToken<string>
{
}
