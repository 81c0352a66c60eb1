/*
 * Maps UserIdentityRoleClaim to the UserIdentityRoleClaims table and configures nothing else about
 * the entity here.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityRoleClaimMapping : IEntityTypeConfiguration<UserIdentityRoleClaim>
{
    public void Configure(EntityTypeBuilder<UserIdentityRoleClaim> s)
    {
        s.ToTable(name: "UserIdentityRoleClaims");

    }
}
