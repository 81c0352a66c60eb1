/*
 * User claim type with string keys, also marked as a base entity.
 */
using Microsoft.AspNetCore.Identity;
using IAM.Shared.Domain;

namespace IAM.Domain.Domains;

public class UserIdentityUserClaim:IdentityUserClaim<string>, IBaseEntity
{
}
