/*
 * Maps work experience entries to the UserProfileExperiences table for Entity Framework Core. Ids
 * go through strongly typed converters, and dates go through a DateOnly converter paired with a
 * comparer. Each entry belongs to one user profile and one job location, and it is deleted along
 * with either of them.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserProfileExperienceMapping : IEntityTypeConfiguration<UserProfileExperience>
{
    public void Configure(EntityTypeBuilder<UserProfileExperience> builder)
    {
        builder.HasKey(d => d.Id);
        builder.Property(d => d.Id).HasConversion<UserProfileExperienceIdConverter>();
        builder.Property(x => x.Employer).IsRequired().HasMaxLength(50);
        builder.Property(x => x.JobTitle).IsRequired().HasMaxLength(50);
        // The description allows 200 characters, four times the 50 allowed for the other text
        // columns.
        builder.Property(x => x.JobDescription).IsRequired().HasMaxLength(200);
        builder.Property(x => x.StartDate).IsRequired().HasConversion<DateOnlyConverter, DateOnlyComparer>();
        // There is no IsRequired call, so whether EndDate may be null follows the property's type
        // by convention. The comparer is what change tracking uses to decide whether a date value
        // has changed.
        builder.Property(x => x.EndDate).HasConversion<DateOnlyConverter, DateOnlyComparer>();
        builder.HasOne(d => d.JobLocation).WithMany().HasForeignKey(d => d.JobLocationId)
            .OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.JobLocationId).HasConversion<JobLocationIdConverter>();
        builder.HasOne(s => s.UserProfile)
            .WithMany(s => s.UserProfileExperiences)
            .HasForeignKey(s => s.UserProfileId).OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.UserProfileId).HasConversion<UserProfileIdConverter>();
        builder.ToTable("UserProfileExperiences");
    }
}
