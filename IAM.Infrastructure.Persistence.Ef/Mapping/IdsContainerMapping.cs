/*
 * Maps IdsContainer to the Containers table. It converts the typed key and the date-only and
 * time-only expiry values, and it leaves the domain event and notification lists out of the model.
 * Both collections are accessed through their backing fields.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class IdsContainerMapping : IEntityTypeConfiguration<IdsContainer>
{
	public void Configure(EntityTypeBuilder<IdsContainer> s)
	{
		s.HasKey(d => d.Id);

		s.Property(d => d.Id)
			.HasConversion<IdsContainerIdConverter>();

		s.Property(x => x.Name)
			.IsRequired()
			.HasMaxLength(50);

		s.Property(x => x.NameAlt)
			.HasMaxLength(50);

		s.Metadata.FindNavigation(nameof(IdsContainer.IdsApplicationRoleContainers))!
			.SetPropertyAccessMode(PropertyAccessMode.Field);

		s.Metadata.FindNavigation(nameof(IdsContainer.UserIdentitySelectedContainers))!
			.SetPropertyAccessMode(PropertyAccessMode.Field);

		// Cascade: deleting a container also deletes every selected-container row whose
		// IdsContainerId points to it.
		s.HasMany(d => d.UserIdentitySelectedContainers)
			.WithOne(d => d.IdsContainer)
			.HasForeignKey(d => d.IdsContainerId)
			.OnDelete(DeleteBehavior.Cascade);

        // The comparer lets the change tracker detect edits to the converted value.
        s.Property(d => d.ExpireDate)
            .HasConversion<DateOnlyConverter, DateOnlyComparer>();

        s.Property(d => d.ExpireTime)
            .HasConversion<TimeOnlyConverter, TimeOnlyComparer>();

        s.Ignore(d => d.DomainEvents);

        s.Ignore(d => d.DomainNotifications);

        s.ToTable("Containers");


    }
}
