/*
 * Extends the OpenIddict Entity Framework Core authorization entity with long keys and a nullable
 * ApplicationId.
 */
using IAM.Shared.Domain;
using OpenIddict.EntityFrameworkCore.Models;

namespace IAM.Domain.Domains;

public class IdsAuthorization :
    OpenIddictEntityFrameworkCoreAuthorization<long, IdsApplication, IdsToken>, IBaseEntity
{
    public long? ApplicationId { get; set; }
}
