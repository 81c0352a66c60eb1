/*
 * Configures UserIdentity's relationships to claims, roles, selected containers, notifications and
 * containers, then maps the profile id and table. Deleting a user cascades to notifications and
 * containers but is restricted while selected containers exist.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityMapping : IEntityTypeConfiguration<UserIdentity>
{
    public void Configure(EntityTypeBuilder<UserIdentity> s)
    {
        // Claims and roles have no navigation back to the user; their UserId is the required
        // foreign key.
        s.HasMany(e => e.Claims).
            WithOne()
            .HasForeignKey(uc => uc.UserId)
            .IsRequired();

        s.HasMany(e => e.UserRoles)
            .WithOne()
            .HasForeignKey(ur => ur.UserId)
            .IsRequired();

        s.HasMany(d => d.UserIdentitySelectedContainers)
            .WithOne(d => d.User)
            .HasForeignKey(d => d.UserId)
            .OnDelete(DeleteBehavior.Restrict);
        
        // Field access makes EF Core load and track these three collections through their backing
        // fields instead of calling the property accessors.
        s.Metadata.FindNavigation(nameof(UserIdentity.Containers))
            .SetPropertyAccessMode(PropertyAccessMode.Field);
        s.Metadata.FindNavigation(nameof(UserIdentity.UserIdentitySelectedContainers))
            .SetPropertyAccessMode(PropertyAccessMode.Field);
        s.Metadata.FindNavigation(nameof(UserIdentity.UserIdentityNotifications))
            .SetPropertyAccessMode(PropertyAccessMode.Field);

        s.HasMany(d => d.UserIdentityNotifications)
            .WithOne(d => d.UserIdentity)
            .HasForeignKey(d => d.UserId)
            .OnDelete(DeleteBehavior.Cascade);

        s.HasMany(d => d.Containers)
            .WithOne(d => d.UserIdentity)
            .HasForeignKey(d => d.UserId)
            .OnDelete(DeleteBehavior.Cascade);
        
        s.Property(d => d.UserProfileId).HasConversion<UserProfileIdConverter>();

        #region Common Entity Config

        s.ToTable("UserIdentities");

        #endregion
    }
}
