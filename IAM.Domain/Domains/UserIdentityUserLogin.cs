/*
 * External login record type for users keyed by string ids.
 */
using Microsoft.AspNetCore.Identity;

namespace IAM.Domain.Domains;

public class UserIdentityUserLogin:IdentityUserLogin<string>
{
}
