/*
 * Maps Region to the Ref_Regions table with a converted typed key, a required Name and an optional
 * NameAlt. Each region is tied to a country that lists it in Regions, and deleting the country
 * removes its regions.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class RegionMapping : IEntityTypeConfiguration<Region>
{
    public void Configure(EntityTypeBuilder<Region> s)
    {
        s.HasKey(d => d.Id);

        s.Property(d => d.Id)
            .HasConversion<RegionIdConverter>();

        s.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        s.Property(x => x.NameAlt)
            .HasMaxLength(50);

        s.HasOne(d => d.Country)
            .WithMany(d => d.Regions)
            .HasForeignKey(d => d.CountryId)
            .OnDelete(DeleteBehavior.Cascade);

        // CountryId is stored through CountryIdConverter, so the foreign key column holds the
        // converted value.
        s.Property(x => x.CountryId)
            .HasConversion<CountryIdConverter>();

        s.ToTable("Ref_Regions");

    }
}
