/*
 * Maps IdsToken to the Tokens table with a generated key, a concurrency token and bounded string
 * columns. The unique index on ReferenceId stops two tokens from sharing one, and the composite
 * index serves lookups by application, status, subject and type.
 */
using IAM.Domain.Domains;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class IdsTokenMapping : IEntityTypeConfiguration<IdsToken>
{
	public void Configure(EntityTypeBuilder<IdsToken> builder)
	{
		builder.HasKey(token => token.Id);

		builder.HasIndex(new[] { nameof(IdsToken.ReferenceId) })
			.IsUnique();

		builder.HasIndex(new[] { nameof(IdsToken.ApplicationId), nameof(IdsToken.Status), nameof(IdsToken.Subject), nameof(IdsToken.Type) });

		builder.Property(token => token.ConcurrencyToken)
			.HasMaxLength(50).IsConcurrencyToken();

		builder.Property(token => token.Id)
			.ValueGeneratedOnAdd();

		// The 100-character limit also bounds the key of the unique index.
		builder.Property(token => token.ReferenceId)
			.HasMaxLength(100);

		builder.Property(token => token.Status)
			.HasMaxLength(50);

		builder.Property(token => token.Subject)
			.HasMaxLength(400);

		builder.Property(token => token.Type)
			.HasMaxLength(50);

		builder.ToTable("Tokens");
	}
}
