/*
 * Maps the guardians of a user profile to the UserProfileGuardians table for Entity Framework
 * Core. Ids and value objects such as national id, email and mobile numbers are turned into column
 * values through converters, with length limits applied to the stored form. All four lookup
 * relationships use Restrict, so a relation type, nationality, city or country that a guardian
 * still references cannot be deleted.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using IAM.Shared.ValueObjects;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserProfileGuardianMapping: IEntityTypeConfiguration<UserProfileGuardian>
{
    public void Configure(EntityTypeBuilder<UserProfileGuardian> s)
    {
        s.HasKey(d => d.Id);
        s.Property(d => d.Id).HasConversion<UserProfileGuardianIdConverter>();
        // The name columns have no IsRequired call, so their nullability follows the property
        // types by convention.
        s.Property(d => d.FirstName).HasMaxLength(50);
        s.Property(d => d.FatherName).HasMaxLength(50);
        s.Property(d => d.FamilyName).HasMaxLength(50);
        s.Property(d => d.NationalId).HasConversion<NationalIdConverter>().HasMaxLength(50);
        s.Property(d => d.EmailAddress).HasConversion<EmailAddressConverter>().HasMaxLength(60);
        s.Property(d => d.Mobile1).HasConversion<MobileConverter>().HasMaxLength(60);
        // The second mobile number is explicitly optional, while Mobile1 keeps the requiredness
        // implied by its type.
        s.Property(d => d.Mobile2).IsRequired(false).HasConversion<MobileConverter>().HasMaxLength(60);
        s.Property(d => d.RelationTypeId).HasConversion<RelationTypeIdConverter>();
        s.Property(d => d.UserProfileId).HasConversion<UserProfileIdConverter>();
        s.Property(d => d.NationalityId).HasConversion<NationalityIdConverter>();
        // Of the four lookup keys, only the City key is mapped with a nullable converter.
        s.Property(d => d.CityId).IsRequired(false).HasConversion<CityIdNullableConverter>();
        s.Property(d => d.CountryId).HasConversion<CountryIdConverter>();
        // Restrict makes deleting a relation type fail while any guardian row still uses it,
        // instead of removing those guardians.
        s.HasOne(d => d.RelationType).WithMany().HasForeignKey(d => d.RelationTypeId)
            .OnDelete(DeleteBehavior.Restrict);
        s.HasOne(d => d.Nationality).WithMany().HasForeignKey(d => d.NationalityId).IsRequired(false)
            .OnDelete(DeleteBehavior.Restrict);
        s.HasOne(d => d.City).WithMany().HasForeignKey(d => d.CityId).IsRequired(false)
            .OnDelete(DeleteBehavior.Restrict);
        s.HasOne(d => d.Country).WithMany().HasForeignKey(d => d.CountryId).IsRequired(false)
            .OnDelete(DeleteBehavior.Restrict);
        s.ToTable("UserProfileGuardians");
    }
}
