/*
 * Extends the OpenIddict Entity Framework Core token entity with long keys and nullable
 * application and authorization ids.
 */
using IAM.Shared.Domain;
using OpenIddict.EntityFrameworkCore.Models;

namespace IAM.Domain.Domains;

public class IdsToken :
    OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>, IBaseEntity
{
    public long? ApplicationId { get; set; }
    public long? AuthorizationId { get; set; }
}
