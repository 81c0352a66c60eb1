/*
 * Maps InitiativeRegister to the InitiativeRegisters table. It converts the key and foreign keys
 * through typed converters and ignores domain events and notifications. Each register links to a
 * user and a user profile, and deleting either one cascades; it may also link to one form
 * submission.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace IAM.Infrastructure.Persistence.Ef.Mapping
{
    public class InitiativeRegisterMapping : IEntityTypeConfiguration<InitiativeRegister>
    {
        public void Configure(EntityTypeBuilder<InitiativeRegister> builder)
        {
            builder.HasKey(d => d.Id);

            builder.Property(d => d.Id)
                .HasConversion<InitiativeRegisterIdConverter>();

            builder.Property(d => d.UserProfileId)
                .HasConversion<UserProfileIdConverter>();


            builder.Property(d => d.InitiativePublishId)
                .HasConversion<InitiativePublishIdConverter>();

            // The nullable converter lets this column hold null, so a register can exist without a
            // form submission.
            builder.Property(d => d.FormSubmissionId)
                .IsRequired(false)
                .HasConversion<FormSubmissionIdNullableConverter>();



            builder.HasOne(d => d.User)
                .WithMany()
                .HasForeignKey(d => d.UserId)
                .OnDelete(DeleteBehavior.Cascade);



            builder.HasOne(d => d.UserProfile)
                .WithMany()
                .HasForeignKey(d => d.UserProfileId)
                .OnDelete(DeleteBehavior.Cascade);


            // This is a one-to-one link with the foreign key on the register. Restrict blocks
            // deleting a form submission while a register still refers to it, unlike the cascading
            // user and profile links.
            builder.HasOne(s => s.FormSubmission)
                .WithOne(s => s.InitiativeRegister)
                .HasForeignKey<InitiativeRegister>(s => s.FormSubmissionId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.Ignore(d => d.DomainEvents);

            builder.Ignore(d => d.DomainNotifications);

            builder.ToTable("InitiativeRegisters");


        }
    }
}
