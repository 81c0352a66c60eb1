/*
 * Maps UserIdentitySelectedContainer to its table with a composite key and a converted typed
 * container id; its user relationship is set up in the UserIdentity mapping.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping;

public class UserIdentitySelectedContainerMapping : IEntityTypeConfiguration<UserIdentitySelectedContainer>
{
    public void Configure(EntityTypeBuilder<UserIdentitySelectedContainer> s)
    {
        // The three-part key allows one row per user, container and application combination.
        s.HasKey(d => new { d.UserId, d.IdsContainerId, d.IdsApplicationId });
        
        s.Property(x => x.IdsContainerId)
            .HasConversion<IdsContainerIdConverter>();
        #region Common Entity Config

        s.ToTable("UserIdentitySelectedContainers");

        #endregion
    }
}
