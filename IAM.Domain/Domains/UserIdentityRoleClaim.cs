/*
 * Role claim type bound to the string key that these identity types use.
 */
using Microsoft.AspNetCore.Identity;

namespace IAM.Domain.Domains;

public class UserIdentityRoleClaim:IdentityRoleClaim<string>
{
}
