/*
 * Maps user profile education records to the UserProfileEducations table for Entity Framework
 * Core. Strongly typed ids are stored through value converters, and text columns are capped at 50
 * characters. Each record links to an education level, an educational entity, a country and its
 * owning user profile. Every one of these links cascades, so deleting any referenced row also
 * deletes the education records that point to it.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserProfileEducationMapping : IEntityTypeConfiguration<UserProfileEducation>
{
    public void Configure(EntityTypeBuilder<UserProfileEducation> builder)
    {
        builder.HasKey(d => d.Id);
        // The key is saved as the primitive value the converter produces and read back into the
        // strongly typed id.
        builder.Property(d => d.Id).HasConversion<UserProfileEducationIdConverter>();
        builder.Property(x => x.College).IsRequired().HasMaxLength(50);
        // This is the only text column here declared optional; the other four are NOT NULL, and
        // each one is limited to 50 characters.
        builder.Property(x => x.EducationalEntityOther).IsRequired(false).HasMaxLength(50);
        builder.Property(x => x.Speciality).IsRequired().HasMaxLength(50);
        builder.Property(x => x.Grade).IsRequired().HasMaxLength(50);
        builder.Property(x => x.GradeOff).IsRequired().HasMaxLength(50);
        builder.Property(x => x.RegisterYear).IsRequired();
        // WithMany() without a navigation means the education level has no collection pointing
        // back to these records, yet deleting a level still cascades to them.
        builder.HasOne(d => d.EducationLevel).WithMany().HasForeignKey(d => d.EducationLevelId)
            .OnDelete(DeleteBehavior.Cascade);
        builder.HasOne(d => d.EducationalEntity).WithMany().HasForeignKey(d => d.EducationalEntityId)
            .OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.EducationLevelId).HasConversion<EducationLevelIdConverter>();
        builder.HasOne(d => d.Country).WithMany().HasForeignKey(d => d.CountryId)
            .OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.CountryId).HasConversion<CountryIdConverter>();
        builder.HasOne(s => s.UserProfile)
            .WithMany(s => s.UserProfileEducations)
            .HasForeignKey(s => s.UserProfileId).OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.UserProfileId).HasConversion<UserProfileIdConverter>();
        // This foreign key uses the nullable converter variant, unlike the level, country and
        // profile keys.
        builder.Property(x => x.EducationalEntityId).HasConversion<EducationalEntityIdNullableConverter>();
        builder.ToTable("UserProfileEducations");
    }
}
