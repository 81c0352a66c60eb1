/*
 * Maps a user profile's languages to the UserProfileLanguages table for Entity Framework Core.
 * Each row joins a profile to a language and a language level through strongly typed ids stored
 * via converters. Deleting the profile, the language or the level cascades and removes the
 * matching rows.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserProfileLanguageMapping : IEntityTypeConfiguration<UserProfileLanguage>
{
    public void Configure(EntityTypeBuilder<UserProfileLanguage> builder)
    {
        builder.HasKey(d => d.Id);
        builder.Property(d => d.Id).HasConversion<UserProfileLanguageIdConverter>();
        builder.HasOne(d => d.Language).WithMany().HasForeignKey(d => d.LanguageId).OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.LanguageId).HasConversion<LanguageIdConverter>();
        builder.HasOne(d => d.LanguageLevel).WithMany().HasForeignKey(d => d.LanguageLevelId)
            .OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.LanguageLevelId).HasConversion<LanguageLevelIdConverter>();
        // The profile's UserProfileLanguages collection is the inverse of this link, so rows added
        // to it are saved with that profile's id as the foreign key.
        builder.HasOne(s => s.UserProfile)
            .WithMany(s => s.UserProfileLanguages)
            .HasForeignKey(s => s.UserProfileId).OnDelete(DeleteBehavior.Cascade);
        builder.Property(x => x.UserProfileId).HasConversion<UserProfileIdConverter>();
        builder.ToTable("UserProfileLanguages");
    }
}
