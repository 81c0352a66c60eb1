/*
 * Maps Nationality to the Ref_Nationalities table with a converted typed key, a required Name and
 * an optional NameAlt, each capped at 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class NationalityMapping : IEntityTypeConfiguration<Nationality>
{
    public void Configure(EntityTypeBuilder<Nationality> s)
    {
        s.HasKey(d => d.Id);

        s.Property(d => d.Id)
            .HasConversion<NationalityIdConverter>();

        s.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        // Without IsRequired, NameAlt stays nullable.
        s.Property(x => x.NameAlt)
            .HasMaxLength(50);

        s.ToTable("Ref_Nationalities");
    }
}
