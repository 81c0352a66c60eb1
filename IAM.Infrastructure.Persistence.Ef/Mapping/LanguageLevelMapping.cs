/*
 * Maps LanguageLevel to the Ref_LanguageLevels table. It stores the typed key through
 * LanguageLevelIdConverter and requires a Name of at most 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class LanguageLevelMapping : IEntityTypeConfiguration<LanguageLevel>
{
    public void Configure(EntityTypeBuilder<LanguageLevel> builder)
    {
        builder.HasKey(d => d.Id);

        // The converter turns the typed key into a column value on write and back again on read.
        builder.Property(d => d.Id)
            .HasConversion<LanguageLevelIdConverter>();

        builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);


        builder.ToTable("Ref_LanguageLevels");
    }
}
