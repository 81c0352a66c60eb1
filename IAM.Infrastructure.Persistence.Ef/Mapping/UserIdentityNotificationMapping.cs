/*
 * Maps UserIdentityNotification entities to the UserIdentityNotifications table, keyed by an Id
 * stored through a converter, with non-nullable, length-limited Title and Message columns.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentityNotificationMapping : IEntityTypeConfiguration<UserIdentityNotification>
{
    public void Configure(EntityTypeBuilder<UserIdentityNotification> s)
    {
        s.HasKey(d => d.Id);

        // The converter turns the typed Id into the value type the database column stores and
        // back.
        s.Property(d => d.Id).HasConversion<UserIdentityNotificationIdConverter>();

        #region configure Strings

        // Required titles become non-nullable columns sized to 50 characters.
        s.Property(x => x.Title)
            .IsRequired()
            .HasMaxLength(50);
        
        s.Property(x => x.Message)
            .IsRequired()
            .HasMaxLength(50000);
        
        #endregion
        #region Common Entity Config

        s.ToTable("UserIdentityNotifications");
        
        #endregion
    }
}
