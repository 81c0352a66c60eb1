/*
 * Maps UserProfileProject to the UserProfileProjects table and limits its text fields. Each
 * project is tied to a profile and to a project type. Name, technical and description are
 * required, while sector and URL are optional. Projects are removed together with their profile,
 * and a project type cannot be deleted while projects use it.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping
{
    public class UserProfileProjectMapping : IEntityTypeConfiguration<UserProfileProject>
    {
        public void Configure(EntityTypeBuilder<UserProfileProject> builder)
        {
            builder.HasKey(d => d.Id);
            builder.Property(d => d.Id)
                .HasConversion(new IdsConverters.UserProfileProjectIdConverter());
            
            builder.HasOne(d => d.ProjectType)
                .WithMany()
                .HasForeignKey(d => d.ProjectTypeId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.Property(x => x.ProjectTypeId)
                .HasConversion(new IdsConverters.ProjectTypeIdConverter());

            builder.Property(x => x.ProjectName)
                .IsRequired(true)
                .HasMaxLength(50);

            builder.Property(x => x.Sector)
                .IsRequired(false)
                .HasMaxLength(50);

            // The URL shares the 50-character cap, so longer addresses do not fit the column.
            builder.Property(x => x.ProjectUrl)
                .IsRequired(false)
                .HasMaxLength(50);
            
            builder.Property(x => x.ProjectTechnical)
                .IsRequired(true)
                .HasMaxLength(50);

            // The description allows up to 200 characters, four times the limit of the other text
            // fields.
            builder.Property(x => x.ProjectDescription)
                .IsRequired(true)
                .HasMaxLength(200);

            builder.HasOne(s => s.UserProfile)
                .WithMany(s => s.UserProfileProjects)
                .HasForeignKey(s => s.UserProfileId)
                .OnDelete(DeleteBehavior.Cascade);

            // This uses the same converter as the UserProfile key, so the foreign key and the
            // principal key share a column type.
            builder.Property(x => x.UserProfileId)
                .HasConversion(new IdsConverters.UserProfileIdConverter());

            builder.ToTable("UserProfileProjects");
        }
    }
}
