/*
 * Defines the EF Core model for ASP.NET Identity, the domain entities, data-protection keys and
 * Quartz scheduler tables, and writes audit rows on every save. OnModelCreating applies the base
 * Identity model, every entity configuration in this assembly and the Quartz tables. It then
 * configures several entities inline with typed-id converters, maximum lengths, keys and table
 * names. Both SaveChanges overrides first call AddAuditEntries, which turns each tracked entity
 * that is being added, modified or deleted into an Audit row. These rows are added to the same
 * context, so they are written by the same save call.
 */
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using IAM.Application.Interfaces;
using IAM.Domain.Base;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Newtonsoft.Json;

namespace IAM.Infrastructure.Persistence.Ef;

/// <summary>
/// The IAM database: ASP.NET Identity over UserIdentity, the OpenIddict entities, the domain sets (Mapping/),
/// the data-protection keys and the Quartz tables; every save writes its audit rows.
/// </summary>
public class ApplicationDbContext : IdentityDbContext<UserIdentity, UserIdentityRole, string, UserIdentityUserClaim,
    UserIdentityUserRole, UserIdentityUserLogin, UserIdentityRoleClaim, UserIdentityUserToken>, IDataProtectionKeyContext
{
    /// <summary>
    /// Supplies the acting user for the audit rows. The ?. in AddAuditEntries tolerates a null
    /// resolver or a null current user.
    /// </summary>
    private readonly ICurrentUserResolver _currentUserResolver;

    public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options, ICurrentUserResolver currentUserResolver)
        : base(options)
    {
        _currentUserResolver = currentUserResolver;
    }

    public DbSet<DataProtectionKey> DataProtectionKeys { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // For the same property, later fluent calls override earlier ones. The inline settings
        // below therefore take precedence over the base Identity model and over the assembly's
        // configuration classes.
        base.OnModelCreating(builder);
        builder.ApplyConfigurationsFromAssembly(typeof(ApplicationDbContext).Assembly);
        builder.AddQuartz();

        builder.Entity<Audit>(s =>
        {
            // Typed ids are stored through value converters. UserId uses the nullable converter
            // because an audit row may have no user.
            s.Property(d => d.Id).HasConversion<AuditIdConverter>();
            s.Property(d => d.UserId).HasConversion<UserIdNullableConverter>();
            s.ToTable("AuditLogs");
        });
        builder.Entity<Country>(s =>
        {
            s.Property(d => d.Id).HasConversion<CountryIdConverter>();
            s.Property(d => d.Name).HasMaxLength(50);
            s.Property(d => d.NameAlt).HasMaxLength(50);
            s.ToTable("Ref_Countries");
        });
        builder.Entity<City>(s =>
        {
            s.Property(d => d.Id).HasConversion<CityIdConverter>();
            s.Property(d => d.RegionId).HasConversion<RegionIdConverter>();
            s.Property(d => d.Name).HasMaxLength(50);
            s.Property(d => d.NameAlt).HasMaxLength(50);
            // Each city belongs to one region through RegionId, and the region exposes its cities.
            s.HasOne(d => d.Region).WithMany(d => d.Cities).HasForeignKey(d => d.RegionId);
            s.ToTable("Ref_Cities");
        });
        builder.Entity<EducationLevel>(s =>
        {
            s.Property(d => d.Id).HasConversion<EducationLevelIdConverter>();
            s.Property(d => d.Name).HasMaxLength(50);
            s.ToTable("Ref_EducationLevels");
        });
        builder.Entity<EducationalEntity>(s =>
        {
            s.Property(d => d.Id).HasConversion<EducationalEntityIdConverter>();
            s.Property(d => d.Name).HasMaxLength(50);
            s.ToTable("Ref_EducationalEntities");
        });
        builder.Entity<EmailGroup>(s =>
        {
            s.Property(d => d.Id).HasConversion<EmailGroupIdConverter>();
            s.Property(d => d.Name).HasMaxLength(50);
            s.Property(d => d.Description).HasMaxLength(150);
            s.HasMany(d => d.EmailGroupEmails).WithOne().HasForeignKey(d => d.EmailGroupId);
            s.ToTable("Noti_EmailGroups");
        });
        builder.Entity<EmailGroupEmail>(s =>
        {
            // The composite key lets an email address appear only once in a given group.
            s.HasKey(d => new { d.EmailGroupId, d.Email });
            s.Property(d => d.EmailGroupId).HasConversion<EmailGroupIdConverter>();
            s.ToTable("Noti_EmailGroupEmails");
        });
        builder.Entity<EmailNotification>(s =>
        {
            s.Property(d => d.Id).HasConversion<EmailNotificationIdConverter>();
            s.Property(d => d.UserId).HasConversion<UserIdNullableConverter>();
            s.Property(d => d.Email).HasMaxLength(50);
            s.ToTable("Noti_EmailNotifications");
        });
        builder.Entity<EmailTemplate>(s =>
        {
            s.Property(d => d.Id).HasConversion<EmailTemplateIdConverter>();
            s.Property(d => d.EmailSubject).HasMaxLength(500);
            s.Property(d => d.EmailBody).HasMaxLength(50000);
            // Each list of argument names is stored in a single column through
            // ListStringConverter.
            s.Property(d => d.EmailSubjectArgs).HasConversion(new ListStringConverter());
            s.Property(d => d.EmailBodyArgs).HasConversion(new ListStringConverter());
            s.ToTable("Noti_EmailTemplates");
        });
        builder.Entity<FormSubmission>(s =>
        {
            s.Property(d => d.Id).HasConversion<FormSubmissionIdConverter>();
            s.Property(d => d.FormTemplateId).HasConversion<FormTemplateIdConverter>();
            s.Property(d => d.InitiativeRegisterId).HasConversion<InitiativeRegisterIdConverter>();
            // Fill is stored through a converter. The ValueComparer compares two values by their
            // serialized JSON, hashes the JSON and snapshots the list by round-tripping it through
            // JSON. This lets in-place edits to the list items be detected as modifications.
            s.Property(d => d.Fill).HasConversion(new QuestionAnswersListConverter(),
                new ValueComparer<List<Shared.Models.QuestionAnswer>>((a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                    d => JsonConvert.SerializeObject(d).GetHashCode(),
                    d => JsonConvert.DeserializeObject<List<Shared.Models.QuestionAnswer>>(JsonConvert.SerializeObject(d))!));
            s.ToTable("FormSubmissions");
        });
        builder.Entity<IdsApplication>(s =>
        {
            // ClientId must be unique. Because ConcurrencyToken is a concurrency token, an update
            // whose stored token has changed since loading fails with a concurrency exception.
            s.HasIndex(d => d.ClientId).IsUnique();
            s.Property(d => d.ClientId).HasMaxLength(100);
            s.Property(d => d.ConcurrencyToken).HasMaxLength(50).IsConcurrencyToken();
            s.Property(d => d.ConsentType).HasMaxLength(50);
            s.ToTable("Applications");
        });
        builder.Entity<IdsApplicationRoleContainer>(s =>
        {
            // The composite key makes each container and application-role pair unique.
            s.HasKey(d => new { d.IdsContainerId, d.IdsApplicationRoleId });
            s.Property(d => d.IdsContainerId).HasConversion<IdsContainerIdConverter>();
            s.Property(d => d.IdsApplicationRoleId).HasConversion<IdsApplicationRoleIdConverter>();
            s.HasOne(d => d.IdsContainer).WithMany(d => d.IdsApplicationRoleContainers).HasForeignKey(d => d.IdsContainerId);
            s.HasOne(d => d.IdsApplicationRole).WithMany(d => d.IdsApplicationRoleContainers).HasForeignKey(d => d.IdsApplicationRoleId);
            s.ToTable("ApplicationRoleContainers");
        });
    }

    /// <summary>
    /// Audit rows are built before the base save, so they are inserted in the same call as the
    /// changes they describe.
    /// </summary>
    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        AddAuditEntries();
        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    /// <summary>
    /// Same order as the synchronous save: audit rows are added first, then the base save runs.
    /// </summary>
    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        AddAuditEntries();
        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }

    /// <summary>
    /// One audit row for each entity that this save adds, changes or deletes
    /// </summary>
    private void AddAuditEntries()
    {
        // If there is no current user or no user id, userId is null, and the rows store a null
        // UserId.
        var userId = _currentUserResolver?.CurrentUser?.GetUserId();
        // Calling Entries() runs change detection first when automatic detection is on, so direct
        // property edits show up as Modified. Audit rows themselves are excluded so they are not
        // audited, and unchanged or detached entries are skipped.
        var audits = ChangeTracker.Entries()
            .Where(e => e.Entity is IBaseEntity && e.Entity is not Audit
                        && e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
            .Select(entry =>
            {
                var properties = entry.Properties.ToList();
                // For an update, only the modified properties are kept. For an add or a delete,
                // every property is kept. For example, an update that changes only FirstName from
                // "A" to "B" records OldValues {"FirstName":"A"}, NewValues {"FirstName":"B"} and
                // AffectedColumns ["FirstName"].
                var changed = properties.Where(p => entry.State != EntityState.Modified || p.IsModified).ToList();
                // The table name falls back to the CLR type name when the entity maps to no table.
                // PrimaryKey records the names and current values of the key properties as JSON.
                // Added rows have null OldValues, deleted rows have null NewValues, and only
                // updates fill AffectedColumns.
                return new Audit
                {
                    UserId = string.IsNullOrEmpty(userId) ? null : new UserId(userId),
                    Type = (entry.State switch
                    {
                        EntityState.Added => AuditType.Create,
                        EntityState.Deleted => AuditType.Delete,
                        _ => AuditType.Update
                    }).ToString(),
                    TableName = entry.Metadata.GetTableName() ?? entry.Metadata.ClrType.Name,
                    DateTime = DateTime.UtcNow,
                    PrimaryKey = JsonConvert.SerializeObject(properties.Where(p => p.Metadata.IsPrimaryKey())
                        .ToDictionary(p => p.Metadata.Name, p => p.CurrentValue)),
                    OldValues = entry.State == EntityState.Added ? null
                        : JsonConvert.SerializeObject(changed.ToDictionary(p => p.Metadata.Name, p => p.OriginalValue)),
                    NewValues = entry.State == EntityState.Deleted ? null
                        : JsonConvert.SerializeObject(changed.ToDictionary(p => p.Metadata.Name, p => p.CurrentValue)),
                    AffectedColumns = entry.State == EntityState.Modified
                        ? JsonConvert.SerializeObject(changed.Select(p => p.Metadata.Name))
                        : null
                };
            })
            .ToList();
        // The rows are only added to the set here. The caller's following base save inserts them
        // in the same operation.
        Set<Audit>().AddRange(audits);
    }
}
