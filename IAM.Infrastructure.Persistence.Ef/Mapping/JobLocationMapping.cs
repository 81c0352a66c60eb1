/*
 * Maps JobLocation to the Ref_JobLocations table. It stores the typed key through
 * JobLocationIdConverter and requires a Name of at most 50 characters.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class JobLocationMapping : IEntityTypeConfiguration<JobLocation>
{
    public void Configure(EntityTypeBuilder<JobLocation> builder)
    {
        builder.HasKey(d => d.Id);

        builder.Property(d => d.Id)
            .HasConversion<JobLocationIdConverter>();

        // IsRequired makes the column non-nullable, so a null Name is rejected on save.
        builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);


        builder.ToTable("Ref_JobLocations");
    }
}
