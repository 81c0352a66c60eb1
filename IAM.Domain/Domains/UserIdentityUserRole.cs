/*
 * Join type that links users and roles by string ids, marked as a base entity.
 */
using Microsoft.AspNetCore.Identity;
using IAM.Shared.Domain;

namespace IAM.Domain.Domains;

public class UserIdentityUserRole:IdentityUserRole<string>, IBaseEntity
{
}
