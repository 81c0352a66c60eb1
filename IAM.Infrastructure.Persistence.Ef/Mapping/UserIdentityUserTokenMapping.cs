/*
 * Maps UserIdentityUserToken to the UserIdentityUserTokens table and sets nothing else about the
 * entity here.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityUserTokenMapping : IEntityTypeConfiguration<UserIdentityUserToken>
{
    public void Configure(EntityTypeBuilder<UserIdentityUserToken> s)
    {
        s.ToTable(name: "UserIdentityUserTokens");

    }
}
