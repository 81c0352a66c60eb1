/*
 * Maps UserProfileTraining to UserProfileTrainings. Name and trainer are required and capped at 50
 * characters. The start date is required, and both dates are stored through the DateOnly
 * converter. Trainings are deleted together with their profile.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping
{
    public class UserProfileTrainingMapping : IEntityTypeConfiguration<UserProfileTraining>
    {
        public void Configure(EntityTypeBuilder<UserProfileTraining> builder)
        {
            builder.HasKey(d => d.Id);
            builder.Property(d => d.Id)
                .HasConversion(new IdsConverters.UserProfileTrainingIdConverter());

            builder.Property(x => x.Name)
                .IsRequired(true)
                .HasMaxLength(50);

            builder.Property(x => x.Trainer)
                .IsRequired(true)
                .HasMaxLength(50);

            // DateOnlyComparer is passed with the converter so that change tracking compares the
            // dates as values.
            builder.Property(d => d.StartDate)
                .IsRequired(true)
                .HasConversion(new DateOnlyConverter(), new DateOnlyComparer());

            // No IsRequired call is made here, so the column's nullability follows the EndDate
            // property type.
            builder.Property(d => d.EndDate)
                .HasConversion(new DateOnlyConverter(), new DateOnlyComparer());

            builder.HasOne(s => s.UserProfile)
                .WithMany(s => s.UserProfileTrainings)
                .HasForeignKey(s => s.UserProfileId)
                .OnDelete(DeleteBehavior.Cascade);

            // This converter matches the UserProfile key, so the cascade foreign key uses the same
            // column type.
            builder.Property(x => x.UserProfileId)
                .HasConversion(new IdsConverters.UserProfileIdConverter());

            builder.ToTable("UserProfileTrainings");
        }
    }
}
