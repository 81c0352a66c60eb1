/*
 * Maps UserProfileProgrammingSkill to its table. Each row links a profile to a technical item and
 * a technical level, with a required Years value. Deleting a profile deletes its skills, while
 * Technical and TechnicalLevel rows cannot be deleted as long as skills reference them.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping
{
    public class UserProfileProgrammingSkillMapping : IEntityTypeConfiguration<UserProfileProgrammingSkill>
    {
        public void Configure(EntityTypeBuilder<UserProfileProgrammingSkill> builder)
        {
            builder.HasKey(d => d.Id);
            builder.Property(d => d.Id)
                .HasConversion(new IdsConverters.UserProfileProgrammingSkillIdConverter());
            
            builder.HasOne(d => d.Technical)
                .WithMany()
                .HasForeignKey(d => d.TechnicalId)
                .OnDelete(DeleteBehavior.Restrict);

            // The foreign key uses the same typed-id converter as its principal key, so both sides
            // map to the same column type.
            builder.Property(x => x.TechnicalId)
                .HasConversion(new IdsConverters.TechnicalIdConverter());

            builder.Property(x => x.Years)
                .IsRequired(true);

            builder.HasOne(d => d.TechnicalLevel)
                .WithMany()
                .HasForeignKey(d => d.TechnicalLevelId)
                .OnDelete(DeleteBehavior.Restrict);

            // Same reason as TechnicalId: the converter must match the TechnicalLevel key.
            builder.Property(x => x.TechnicalLevelId)
                .HasConversion(new IdsConverters.TechnicalLevelIdConverter());
            
            builder.HasOne(s => s.UserProfile)
                .WithMany(s => s.UserProfileProgrammingSkills)
                .HasForeignKey(s => s.UserProfileId)
                .OnDelete(DeleteBehavior.Cascade);

            // UserProfileId is converted exactly as the UserProfile key is, so the cascade
            // relationship above lines up.
            builder.Property(x => x.UserProfileId)
                .HasConversion(new IdsConverters.UserProfileIdConverter());

            builder.ToTable("UserProfileProgrammingSkills");
        }
    }
}
