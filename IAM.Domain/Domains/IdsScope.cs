/*
 * Extends the OpenIddict Entity Framework Core scope entity, keyed by long, with an alternate
 * display name and description.
 */
using IAM.Shared.Domain;
using OpenIddict.EntityFrameworkCore.Models;

namespace IAM.Domain.Domains;

public class IdsScope :
    OpenIddictEntityFrameworkCoreScope<long>, IBaseEntity
{
    public string? DisplayNameAlt { get; set; }
    public string? DescriptionAlt { get; set; }
}
