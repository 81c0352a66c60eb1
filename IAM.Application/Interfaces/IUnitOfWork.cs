/*
 * Gives handlers one object through which they reach a repository per domain entity, the cache
 * settings and the underlying context. The city handlers show the order of calls it expects:
 * change data through a repository, then call SaveChangesAsync, then evict the affected cache
 * entry. Changes staged through a repository are not persisted until Save or SaveChangesAsync
 * runs.
 */
using IAM.Application.Settings;
using IAM.Domain.Base;
using IAM.Domain.Domains;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Interfaces
{
    public interface IUnitOfWork
    {
        /// <summary>
        /// Typed as object, so a caller must cast it before using anything specific to the context.
        /// </summary>
        object DbContext { get; }
        IAMCacheSettings CacheOptions { get; }

        IGenericRepositoryCurd<Audit> Audits { get; }

        IGenericRepositoryCurd<UserIdentity> Users { get; }
        IGenericRepositoryCurd<UserIdentityUserClaim> UserClaims { get; }
        IGenericRepositoryCurd<UserIdentityUserRole> UserRoles { get; }
        IGenericRepositoryCurd<UserIdentityRole> Roles { get; }
        IGenericRepositoryCurd<UserProfile> UserProfiles { get; }
        IGenericRepositoryCurd<UserIdentitySelectedContainer> UserIdentitySelectedContainers { get; }
        IGenericRepositoryCurd<IdsApplication> Applications { get; }
        IGenericRepositoryCurd<IdsApplicationRole> ApplicationRoles { get; }
        IGenericRepositoryCurd<IdsApplicationRoleContainer> ApplicationRoleContainers { get; }
        IGenericRepositoryCurd<IdsAuthorization> Authorizations { get; }
        IGenericRepositoryCurd<IdsContainer> Containers { get; }
        IGenericRepositoryCurd<IdsScope> Scopes { get; }
        IGenericRepositoryCurd<IdsToken> Tokens { get; }
        IGenericRepositoryCurd<Nationality> Nationalities { get; }
        IGenericRepositoryCurd<Country> Countries { get; }
        IGenericRepositoryCurd<Region> Regions { get; }
        IGenericRepositoryCurd<City> Cities { get; }
        IGenericRepositoryCurd<EducationalEntity> EducationalEntities { get; }
        IGenericRepositoryCurd<EducationLevel> EducationLevels { get; }
        IGenericRepositoryCurd<JobLocation> JobLocations { get; }
        IGenericRepositoryCurd<Technical> Technicals { get; }
        IGenericRepositoryCurd<TechnicalLevel> TechnicalLevels { get; }
        IGenericRepositoryCurd<Language> Languages { get; }
        IGenericRepositoryCurd<LanguageLevel> LanguageLevels { get; }
        IGenericRepositoryCurd<ProjectType> ProjectTypes { get; }
        IGenericRepositoryCurd<RelationType> RelationTypes { get; }
        /// <summary>
        /// FormSubmissions and InitiativeRegisters are exposed as read-only IGenericRepository, so
        /// no create, update or delete is reachable through this interface for them.
        /// </summary>
        IGenericRepository<FormSubmission> FormSubmissions { get; }
        IGenericRepository<InitiativeRegister> InitiativeRegisters { get; }
        IGenericRepositoryCurd<EmailNotification> EmailNotifications { get; }
        IGenericRepositoryCurd<SmsNotification> SmsNotifications { get; }
        IGenericRepositoryCurd<EmailGroup> EmailGroups{ get; }
        IGenericRepositoryCurd<SmsGroup> SmsGroups{ get; }
        IGenericRepositoryCurd<UserIdentityNotification> UserIdentityNotifications{ get; }
        IGenericRepositoryCurd<EmailTemplate> EmailTemplates{ get; }
        IGenericRepositoryCurd<SmsTemplate> SmsTemplates{ get; }

        void Save();
        /// <summary>
        /// The token is nullable and defaults to null. The city handlers pass their request's token
        /// through.
        /// </summary>
        Task SaveChangesAsync(CancellationToken? cancellationToken = default);
       
    }
}
