/*
 * Configures the Authorizations table with a generated key, bounded string columns and a
 * concurrency token. Tokens link to an authorization through an optional AuthorizationId foreign
 * key, so a token may exist without one.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class IdsAuthorizationMapping : IEntityTypeConfiguration<IdsAuthorization>
{
	public void Configure(EntityTypeBuilder<IdsAuthorization> builder)
	{
		builder.HasKey(authorization => authorization.Id);

		// This composite index follows the column order shown and serves lookups that filter by
		// application first, then status, subject and type.
		builder.HasIndex(new[] { nameof(IdsAuthorization.ApplicationId), nameof(IdsAuthorization.Status), nameof(IdsAuthorization.Subject), nameof(IdsAuthorization.Type) });

		// EF adds the original value to UPDATE and DELETE conditions, so saving a stale copy
		// raises a concurrency exception.
		builder.Property(authorization => authorization.ConcurrencyToken)
			.HasMaxLength(50).IsConcurrencyToken();

		builder.Property(authorization => authorization.Id)
			.ValueGeneratedOnAdd();

		builder.Property(authorization => authorization.Status)
			.HasMaxLength(50);

		builder.Property(authorization => authorization.Subject)
			.HasMaxLength(400);

		builder.Property(authorization => authorization.Type)
			.HasMaxLength(50);

		// Associations
		builder.HasMany(authorization => authorization.Tokens)
			.WithOne(token => token.Authorization)
			.HasForeignKey(nameof(IdsToken.AuthorizationId))
			.IsRequired(false);

		builder.ToTable("Authorizations");
	}
}
