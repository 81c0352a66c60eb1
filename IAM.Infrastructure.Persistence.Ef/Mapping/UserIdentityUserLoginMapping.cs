/*
 * Maps UserIdentityUserLogin to the UserIdentityUserLogins table; no keys, columns or
 * relationships are configured here.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityUserLoginMapping : IEntityTypeConfiguration<UserIdentityUserLogin>
{
    public void Configure(EntityTypeBuilder<UserIdentityUserLogin> s)
    {
        s.ToTable(name: "UserIdentityUserLogins");

    }
}
