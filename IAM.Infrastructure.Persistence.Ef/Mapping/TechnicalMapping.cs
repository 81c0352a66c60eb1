/*
 * Maps the Technical reference entity to Ref_Technicals: a typed id kept as a plain column through
 * its converter and a required Name of at most 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class TechnicalMapping : IEntityTypeConfiguration<Technical>
{
    public void Configure(EntityTypeBuilder<Technical> builder)
    {
        builder.HasKey(d => d.Id);

        builder.Property(d => d.Id).HasConversion<TechnicalIdConverter>();

        #region configure Strings

        // IsRequired makes the column non-nullable, so saving a Technical whose Name is null fails
        // at the database.
        builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        #endregion

        #region Common Entity Config

        builder.ToTable("Ref_Technicals");

        #endregion
    }

    public TechnicalMapping()
    {
    }
}
