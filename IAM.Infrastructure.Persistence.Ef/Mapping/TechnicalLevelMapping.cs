/*
 * Maps the TechnicalLevel reference entity to Ref_TechnicalLevels, with a typed id stored through
 * its converter and a required name capped at 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class TechnicalLevelMapping : IEntityTypeConfiguration<TechnicalLevel>
{
    public void Configure(EntityTypeBuilder<TechnicalLevel> builder)
    {
        builder.HasKey(d => d.Id);

        // The converter turns the typed id into a plain column value in both directions, which the
        // key above relies on.
        builder.Property(d => d.Id).HasConversion<TechnicalLevelIdConverter>();

        #region configure Strings

        builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        #endregion

        #region Common Entity Config

        builder.ToTable("Ref_TechnicalLevels");

        #endregion
    }

    public TechnicalLevelMapping()
    {
    }
}
