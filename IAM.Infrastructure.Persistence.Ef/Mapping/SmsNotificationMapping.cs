/*
 * Maps SmsNotification to Noti_SmsNotifications with a converted typed id, a required phone number
 * and message with length caps, a required batch id and an optional user id.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class SmsNotificationMapping : IEntityTypeConfiguration<SmsNotification>
{
    public void Configure(EntityTypeBuilder<SmsNotification> s)
    {
        s.HasKey(d => d.Id);

        s.Property(d => d.Id).HasConversion<SmsNotificationIdConverter>();

        #region configure Strings

        // HasMaxLength sets the column size in generated schema, so a phone number over 50
        // characters will not fit.
        s.Property(x => x.PhoneNumber)
            .IsRequired()
            .HasMaxLength(50);
        
        s.Property(x => x.Message)
            .IsRequired()
            .HasMaxLength(50000);
        
        #endregion


        #region Required

        s.Property(d => d.NotificationBatchId).IsRequired();

        #endregion
        
        
        // The nullable converter lets a notification have no user while still mapping the typed
        // user id when one is set.
        s.Property(d => d.UserId).HasConversion<UserIdNullableConverter>();


        #region Common Entity Config

        s.ToTable("Noti_SmsNotifications");

        #endregion
    }

    public SmsNotificationMapping()
    {
    }
}
