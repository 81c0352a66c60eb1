/*
 * Maps IdsScope to the Scopes table with a generated key, an optimistic concurrency token and a
 * unique index on Name, so no two scopes can share a name.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class IdsScopeMapping : IEntityTypeConfiguration<IdsScope>
{
	public void Configure(EntityTypeBuilder<IdsScope> builder)
	{
		builder.HasKey(scope => scope.Id);

		builder.HasIndex(new[] { nameof(IdsScope.Name) })
			.IsUnique();

		builder.Property(scope => scope.ConcurrencyToken)
			.HasMaxLength(50).IsConcurrencyToken();

		builder.Property(scope => scope.Id)
			.ValueGeneratedOnAdd();

		builder.Property(scope => scope.Name)
			.HasMaxLength(200);

		builder.ToTable("Scopes");
	}
}
