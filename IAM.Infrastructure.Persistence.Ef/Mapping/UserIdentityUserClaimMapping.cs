/*
 * Maps UserIdentityUserClaim to the UserIdentityUserClaims table and fixes the column of UserId,
 * the foreign key behind UserIdentity's Claims collection, to the name UserId.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityUserClaimMapping : IEntityTypeConfiguration<UserIdentityUserClaim>
{
    public void Configure(EntityTypeBuilder<UserIdentityUserClaim> s)
    {
        s.Property(s => s.UserId).HasColumnName("UserId");
        #region Common Entity Config

        s.ToTable(name: "UserIdentityUserClaims");
        
        #endregion
    }
}
