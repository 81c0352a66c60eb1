/*
 * Maps UserIdentityRole to UserIdentityRoles and links each role to its application roles through
 * RoleId, with that collection accessed via its backing field.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityRoleMapping : IEntityTypeConfiguration<UserIdentityRole>
{
    public void Configure(EntityTypeBuilder<UserIdentityRole> s)
    {
        s.Metadata.FindNavigation(nameof(UserIdentityRole.IdsApplicationRoles))
            .SetPropertyAccessMode(PropertyAccessMode.Field);
        // Restrict blocks deleting a role while application roles still reference it.
        s.HasMany(d => d.IdsApplicationRoles)
            .WithOne(d => d.Role)
            .HasForeignKey(d => d.RoleId)
            .OnDelete(DeleteBehavior.Restrict);

        #region Common Entity Config

        s.ToTable("UserIdentityRoles");

        #endregion
    }

    public UserIdentityRoleMapping()
    {
    }
}
