/*
 * Configures how EF Core stores SmsGroupMobile rows: a composite key of group id and mobile
 * number, a converted typed group id, and the Noti_SmsGroupMobiles table.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class SmsGroupMobileMapping : IEntityTypeConfiguration<SmsGroupMobile>
{
    public void Configure(EntityTypeBuilder<SmsGroupMobile> builder)
    {
        builder.HasKey(d => new { d.SmsGroupId, d.Mobile });

        // The unique index spans the same two columns as the key, so a mobile appears at most once
        // per group.
        builder.HasIndex(d => new { d.SmsGroupId, d.Mobile }).IsUnique();

        builder.Property(d => d.SmsGroupId).HasConversion<SmsGroupIdConverter>();

        #region Common Entity Config

        builder.ToTable("Noti_SmsGroupMobiles");

        #endregion
    }

    public SmsGroupMobileMapping()
    {
    }
}
