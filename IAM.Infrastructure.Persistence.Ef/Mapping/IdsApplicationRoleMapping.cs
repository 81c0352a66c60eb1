/*
 * Maps IdsApplicationRole to the ApplicationRoles table for Entity Framework Core. The key is
 * stored through IdsApplicationRoleIdConverter, Name is required and capped at 50 characters, and
 * NameAlt is optional with the same cap.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class IdsApplicationRoleMapping : IEntityTypeConfiguration<IdsApplicationRole>
{
	public void Configure(EntityTypeBuilder<IdsApplicationRole> builder)
	{

		builder.HasKey(d => d.Id);

		builder.Property(d => d.Id)
			.HasConversion<IdsApplicationRoleIdConverter>();

		builder.Property(x => x.Name)
			.IsRequired()
			.HasMaxLength(50);

		builder.Property(x => x.NameAlt)
			.HasMaxLength(50);

		// EF reads and writes the role-container collection through its backing field, so it can
		// load the collection without using the property.
		builder.Metadata.FindNavigation(nameof(IdsApplicationRole.IdsApplicationRoleContainers))!
			.SetPropertyAccessMode(PropertyAccessMode.Field);

		builder.ToTable("ApplicationRoles");
	}
}
