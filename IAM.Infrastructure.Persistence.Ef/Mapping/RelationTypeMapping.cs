/*
 * Maps RelationType to the Ref_RelationTypes table with a converted typed key, a required Name and
 * an optional NameAlt, each capped at 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class RelationTypeMapping : IEntityTypeConfiguration<RelationType>
{
    public void Configure(EntityTypeBuilder<RelationType> s)
    {
        s.HasKey(d => d.Id);

        s.Property(d => d.Id)
            .HasConversion<RelationTypeIdConverter>();


        s.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        // NameAlt has a size limit but no IsRequired, so it may be null.
        s.Property(x => x.NameAlt)
            .HasMaxLength(50);

        s.ToTable("Ref_RelationTypes");
    }
}
