/*
 * Maps SmsGroup to the Noti_SmsGroups table with a converted typed key, a required Name of up to
 * 50 characters and an optional Description of up to 150 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class SmsGroupMapping : IEntityTypeConfiguration<SmsGroup>
{
    public void Configure(EntityTypeBuilder<SmsGroup> builder)
    {
        builder.HasKey(d => d.Id);

        builder.Property(d => d.Id)
            .HasConversion<SmsGroupIdConverter>();

        builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        builder.Property(x => x.Description)
            .HasMaxLength(150);

        // EF reads and writes SmsGroupMobiles through its backing field. The null-forgiving
        // operator assumes the navigation exists; if it does not, configuration fails at this
        // call.
        builder.Metadata.FindNavigation(nameof(SmsGroup.SmsGroupMobiles))!
            .SetPropertyAccessMode(PropertyAccessMode.Field);

        builder.ToTable("Noti_SmsGroups");
    }
}
