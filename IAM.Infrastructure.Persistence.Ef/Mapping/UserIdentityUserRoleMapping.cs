/*
 * Maps UserIdentityUserRole to UserIdentityUserRoles and names the UserId column explicitly;
 * UserId is the required foreign key behind UserIdentity's UserRoles collection.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityUserRoleMapping : IEntityTypeConfiguration<UserIdentityUserRole>
{
    public void Configure(EntityTypeBuilder<UserIdentityUserRole> s)
    {
        s.Property(s => s.UserId).HasColumnName("UserId");

        s.ToTable(name: "UserIdentityUserRoles");

    }
}
