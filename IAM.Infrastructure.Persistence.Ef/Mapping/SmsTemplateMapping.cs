/*
 * Maps SmsTemplate to Noti_SmsTemplates with a converted typed id, a required message body of up
 * to 50000 characters and an argument list kept in one column.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class SmsTemplateMapping : IEntityTypeConfiguration<SmsTemplate>
{
    public void Configure(EntityTypeBuilder<SmsTemplate> builder)
    {
        builder.HasKey(d => d.Id);

        builder.Property(d => d.Id).HasConversion<SmsTemplateIdConverter>();

        #region configure Strings

        builder.Property(x => x.SmsMessage)
            .IsRequired()
            .HasMaxLength(50000);

        // ListStringConverter turns the string list into one column value and back, so the
        // arguments need no separate table.
        builder.Property(e => e.SmsMessageArgs)
            .HasConversion(new ListStringConverter())
            .IsRequired();
        #endregion

        #region Common Entity Config

        builder.ToTable("Noti_SmsTemplates");

        #endregion
    }

    public SmsTemplateMapping()
    {
    }
}
