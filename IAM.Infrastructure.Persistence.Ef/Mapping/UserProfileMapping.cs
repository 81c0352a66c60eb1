/*
 * Configures how EF Core stores UserProfile in the UserProfiles table. It sets the key, converts
 * strongly typed ids and value objects through IdsConverters, caps string lengths and sets up the
 * profile's links to its user, lookup tables, guardians and initiative registrations. It also
 * gives EF field access to the child collections. Configure runs when EF builds the model, so
 * these rules shape both the schema and the queries.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Shared.Models;
using IAM.Shared.ValueObjects;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping
{
    public class UserProfileMapping : IEntityTypeConfiguration<UserProfile>
    {
        public void Configure(EntityTypeBuilder<UserProfile> builder)
        {
            builder.HasKey(d => d.Id);
            // Id is a typed value, and UserProfileIdConverter turns it into a storable column
            // value so EF can save and compare keys.
            builder.Property(d => d.Id)
                .HasConversion(new IdsConverters.UserProfileIdConverter());

            // Avatar is optional and limited to 200 characters.
            builder.Property(d => d.Avatar)
                .IsRequired(false)
                .HasMaxLength(200);

            // All six name fields, in both languages, share a 50-character limit. No IsRequired
            // call is made on them, so their nullability follows EF conventions.
            builder.Property(d => d.FirstName)
                .HasMaxLength(50);

            builder.Property(d => d.FatherName)
                .HasMaxLength(50);

            builder.Property(d => d.FamilyName)
                .HasMaxLength(50);

            builder.Property(d => d.FirstNameEn)
                .HasMaxLength(50);

            builder.Property(d => d.FatherNameEn)
                .HasMaxLength(50);

            builder.Property(d => d.FamilyNameEn)
                .HasMaxLength(50);

            // Mobile and NationalId are converted to columns capped at 20 and 50 characters.
            builder.Property(d => d.Mobile)
                .HasConversion(new IdsConverters.MobileConverter())
                .HasMaxLength(20);

            builder.Property(d => d.NationalId)
                .HasConversion(new IdsConverters.NationalIdConverter())
                .HasMaxLength(50);

            // The key-value dictionary is stored through its converter in one column of at most
            // 4000 characters.
            builder.Property(d => d.Extra)
                .HasConversion(new IdsConverters.KeyValueDictionaryConverter())
                .HasMaxLength(4000);

            // The comparer is passed along with the converter so that change tracking compares
            // birthdates by value.
            builder.Property(d => d.Birthdate)
                .HasConversion(new DateOnlyConverter(), new DateOnlyComparer());

            // Nullable id converters, together with IsRequired(false), let each lookup reference
            // be absent.
            builder.Property(d => d.NationalityId)
                .IsRequired(false)
                .HasConversion(new IdsConverters.NationalityIdNullableConverter());

            builder.Property(d => d.CityId)
                .IsRequired(false)
                .HasConversion(new IdsConverters.CityIdNullableConverter());

            builder.Property(d => d.CountryId)
                .IsRequired(false)
                .HasConversion(new IdsConverters.CountryIdNullableConverter());

            builder.Property(d => d.RelationTypeId)
                .IsRequired(false)
                .HasConversion(new IdsConverters.RelationTypeIdNullableConverter());

            builder.Property(d => d.UserProfileGuardianId)
                .IsRequired(false)
                .HasConversion(new IdsConverters.UserProfileGuardianIdConverter());
            
            // Restrict blocks deleting a user who still has profiles instead of removing those
            // profiles.
            builder.HasOne(d => d.User)
                .WithMany(d => d.UserProfiles)
                .HasForeignKey(d => d.UserId)
                .OnDelete(DeleteBehavior.Restrict);

            // The nationality, relation type, city and country links use Cascade, so deleting one
            // of those lookup rows deletes every profile that refers to it.
            builder.HasOne(d => d.Nationality)
                .WithMany()
                .HasForeignKey(d => d.NationalityId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasOne(d => d.RelationType)
                .WithMany()
                .HasForeignKey(d => d.RelationTypeId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasOne(d => d.City)
                .WithMany()
                .HasForeignKey(d => d.CityId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasOne(d => d.Country)
                .WithMany()
                .HasForeignKey(d => d.CountryId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Cascade);

            // Field access makes EF read and write these collections through their backing fields,
            // so the properties can stay read-only. The ! operator assumes each navigation exists;
            // a null lookup would throw here.
            builder.Metadata.FindNavigation(nameof(UserProfile.UserProfileProjects))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);

            builder.Metadata.FindNavigation(nameof(UserProfile.UserProfileExperiences))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);

            builder.Metadata.FindNavigation(nameof(UserProfile.UserProfileEducations))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);

            builder.Metadata.FindNavigation(nameof(UserProfile.UserProfileLanguages))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);

            builder
                .Metadata.FindNavigation(nameof(UserProfile.UserProfileTrainings))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);

            builder.Metadata.FindNavigation(nameof(UserProfile.UserProfileProgrammingSkills))!
                .SetPropertyAccessMode(PropertyAccessMode.Field);
            
            // One-to-one guardian link with the key on UserProfile. Restrict prevents deleting a
            // guardian record that a profile still points to.
            builder.HasOne(d => d.UserProfileGuardian)
                .WithOne(d => d.UserProfile)
                .HasForeignKey<UserProfile>(d => d.UserProfileGuardianId)
                .OnDelete(DeleteBehavior.Restrict);

            // UserGuardian is a separate many-to-one link to a user, also set to Restrict.
            builder.HasOne(d => d.UserGuardian)
                .WithMany()
                .HasForeignKey(d=> d.UserGuardianId)
                .OnDelete(DeleteBehavior.Restrict);

            // Domain events and notifications live only in memory and get no columns.
            builder.Ignore(d => d.DomainEvents);
            builder.Ignore(d => d.DomainNotifications);

            // Restrict stops a profile from being deleted while initiative registrations reference
            // it.
            builder.HasMany(s => s.InitiativeRegisters)
                .WithOne(s => s.UserProfile)
                .HasForeignKey(s => s.UserProfileId)
                .OnDelete(DeleteBehavior.Restrict);

            // Unlike the collections above, this uses a null-conditional call, so a missing
            // navigation is skipped instead of throwing.
            builder.Metadata.FindNavigation(nameof(UserProfile.InitiativeRegisters))
                ?.SetPropertyAccessMode(PropertyAccessMode.Field);
            builder.ToTable("UserProfiles");

        }
    }
}
