/*
 * Groups one repository per entity type over a single ApplicationDbContext, so work done through
 * any of them is committed together. Each repository property builds its GenericRepositoryCurd on
 * first read, or a GenericRepository for the last two, and returns that same instance afterwards.
 * All of them share the context passed to the constructor. Save and SaveChangesAsync commit every
 * pending change in that context at once, whichever repository produced it. Dispose ends the
 * context, so neither the unit nor its repositories may be used after it.
 */
using IAM.Application.Interfaces;
using IAM.Application.Settings;
using IAM.Domain.Base;
using IAM.Domain.Domains;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Options;
using Microsoft.EntityFrameworkCore;

namespace IAM.Infrastructure.Persistence.Ef.Implementations
{
    public class UnitOfWork : IDisposable, IUnitOfWork
    {
        /// <summary>
        /// Guards Dispose(bool) so the context is disposed at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// The context is kept for every repository. The cache settings are read once here, so
        /// later changes to the monitored options are not seen by this instance.
        /// </summary>
        public UnitOfWork(ApplicationDbContext context, IOptionsMonitor<IAMCacheSettings> cacheOptions)
        {
            DbContext = context;
            CacheOptions = cacheOptions.CurrentValue;

        }

        /// <summary>
        /// Public dispose path: runs the shared cleanup with disposing set to true and tells the
        /// garbage collector that this object needs no finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Snapshot of IAMCacheSettings taken at construction time.
        /// </summary>
        public IAMCacheSettings CacheOptions { get; }
        /// <summary>
        /// Typed as object, so every repository getter and both save methods cast it back with as
        /// ApplicationDbContext. If it is replaced with another type, that cast yields null.
        /// </summary>
        public object DbContext { get; set; }

        #region AutoProperties
        private IGenericRepositoryCurd<Audit> _audits;
        /// <summary>
        /// Created on first read and cached in _audits. Later reads return the same repository, so
        /// the entities it tracks stay in the one shared context.
        /// </summary>
        public IGenericRepositoryCurd<Audit> Audits
        {
            get
            {
                if (_audits == null) { _audits = new GenericRepositoryCurd<Audit>(DbContext as ApplicationDbContext); }
                return _audits;
            }
        }

		private IGenericRepositoryCurd<UserIdentity> _users;
		/// <summary>
		/// Follows the same lazy pattern as Audits: the UserIdentity repository is created once and
		/// shares the unit's context with all the others.
		/// </summary>
		public IGenericRepositoryCurd<UserIdentity> Users
        {
            get
            {
                if (_users == null) { _users = new GenericRepositoryCurd<UserIdentity>(DbContext as ApplicationDbContext); }
                return _users;
            }
        }

		private IGenericRepositoryCurd<UserIdentityUserClaim> _userClaims;
		/// <summary>
		/// User claims and user roles live in the same context as Users. Adding a user and its
		/// claims and then calling Save therefore commits them in one SaveChanges call.
		/// </summary>
		public IGenericRepositoryCurd<UserIdentityUserClaim> UserClaims
        {
            get
            {
                if (_userClaims == null) { _userClaims = new GenericRepositoryCurd<UserIdentityUserClaim>(DbContext as ApplicationDbContext); }
                return _userClaims;
            }
        }

		private IGenericRepositoryCurd<UserIdentityUserRole> _userRoles;
		public IGenericRepositoryCurd<UserIdentityUserRole> UserRoles
        {
            get
            {
                if (_userRoles == null) { _userRoles = new GenericRepositoryCurd<UserIdentityUserRole>(DbContext as ApplicationDbContext); }
                return _userRoles;
            }
        }

		private IGenericRepositoryCurd<UserProfile> _userProfiles;
		public IGenericRepositoryCurd<UserProfile> UserProfiles
        {
            get
            {
                if (_userProfiles == null) { _userProfiles = new GenericRepositoryCurd<UserProfile>(DbContext as ApplicationDbContext); }
                return _userProfiles;
            }
        }

		private IGenericRepositoryCurd<UserIdentityRole> _roles;
		/// <summary>
		/// Roles share the context too, so creating a role here and assigning it through UserRoles
		/// still ends in a single save.
		/// </summary>
		public IGenericRepositoryCurd<UserIdentityRole> Roles
        {
            get
            {
                if (_roles == null) { _roles = new GenericRepositoryCurd<UserIdentityRole>(DbContext as ApplicationDbContext); }
                return _roles;
            }
        }

		private IGenericRepositoryCurd<Nationality> _nationalities;
		/// <summary>
		/// The lookup repositories from Nationalities through Cities follow the same create-once
		/// rule. Each getter checks only its own backing field, so reading one never creates
		/// another.
		/// </summary>
		public IGenericRepositoryCurd<Nationality> Nationalities
        {
            get
            {
                if (_nationalities == null) { _nationalities = new GenericRepositoryCurd<Nationality>(DbContext as ApplicationDbContext); }
                return _nationalities;
            }
        }

		private IGenericRepositoryCurd<Country> _countries;
		public IGenericRepositoryCurd<Country> Countries
        {
            get
            {
                if (_countries == null) { _countries = new GenericRepositoryCurd<Country>(DbContext as ApplicationDbContext); }
                return _countries;
            }
        }

		private IGenericRepositoryCurd<Region> _regions;
		public IGenericRepositoryCurd<Region> Regions
        {
            get
            {
                if (_regions == null) { _regions = new GenericRepositoryCurd<Region>(DbContext as ApplicationDbContext); }
                return _regions;
            }
        }

		private IGenericRepositoryCurd<City> _cities;
		public IGenericRepositoryCurd<City> Cities
        {
            get
            {
                if (_cities == null) { _cities = new GenericRepositoryCurd<City>(DbContext as ApplicationDbContext); }
                return _cities;
            }
        }

		private IGenericRepositoryCurd<IdsApplication> _applications;
		/// <summary>
		/// Application, role, container and authorization repositories share the context, so a
		/// change to an IdsApplication and its IdsApplicationRole rows is saved together.
		/// </summary>
		public IGenericRepositoryCurd<IdsApplication> Applications
        {
            get
            {
                if (_applications == null) { _applications = new GenericRepositoryCurd<IdsApplication>(DbContext as ApplicationDbContext); }
                return _applications;
            }
        }

		private IGenericRepositoryCurd<IdsApplicationRole> _applicationRoles;
		public IGenericRepositoryCurd<IdsApplicationRole> ApplicationRoles
        {
            get
            {
                if (_applicationRoles == null) { _applicationRoles = new GenericRepositoryCurd<IdsApplicationRole>(DbContext as ApplicationDbContext); }
                return _applicationRoles;
            }
        }

		private IGenericRepositoryCurd<IdsApplicationRoleContainer> _aplicationRoleContainers;
		public IGenericRepositoryCurd<IdsApplicationRoleContainer> ApplicationRoleContainers
        {
            get
            {
                if (_aplicationRoleContainers == null) { _aplicationRoleContainers = new GenericRepositoryCurd<IdsApplicationRoleContainer>(DbContext as ApplicationDbContext); }
                return _aplicationRoleContainers;
            }
        }

		private IGenericRepositoryCurd<UserIdentitySelectedContainer> _userIdentitySelectedContainers;
		public IGenericRepositoryCurd<UserIdentitySelectedContainer> UserIdentitySelectedContainers
        {
            get
            {
                if (_userIdentitySelectedContainers == null) { _userIdentitySelectedContainers = new GenericRepositoryCurd<UserIdentitySelectedContainer>(DbContext as ApplicationDbContext); }
                return _userIdentitySelectedContainers;
            }
        }

		private IGenericRepositoryCurd<IdsAuthorization> _authorizations;
		public IGenericRepositoryCurd<IdsAuthorization> Authorizations
        {
            get
            {
                if (_authorizations == null) { _authorizations = new GenericRepositoryCurd<IdsAuthorization>(DbContext as ApplicationDbContext); }
                return _authorizations;
            }
        }

		private IGenericRepositoryCurd<IdsContainer> _containers;
		public IGenericRepositoryCurd<IdsContainer> Containers
        {
            get
            {
                if (_containers == null) { _containers = new GenericRepositoryCurd<IdsContainer>(DbContext as ApplicationDbContext); }
                return _containers;
            }
        }

		private IGenericRepositoryCurd<IdsScope> _scopes;
		public IGenericRepositoryCurd<IdsScope> Scopes
        {
            get
            {
                if (_scopes == null) { _scopes = new GenericRepositoryCurd<IdsScope>(DbContext as ApplicationDbContext); }
                return _scopes;
            }
        }

		private IGenericRepositoryCurd<IdsToken> _tokens;
		/// <summary>
		/// The token repository is created on first read like the others. Until then no
		/// GenericRepositoryCurd for IdsToken exists, so a unit that never touches tokens builds
		/// none.
		/// </summary>
		public IGenericRepositoryCurd<IdsToken> Tokens
        {
            get
            {
                if (_tokens == null) { _tokens = new GenericRepositoryCurd<IdsToken>(DbContext as ApplicationDbContext); }
                return _tokens;
            }
        }

		private IGenericRepositoryCurd<EducationLevel> _educationLevels;
		/// <summary>
		/// The education, job location, technical, language and project type repositories below are
		/// also built on demand against the shared context and cached for the unit's lifetime.
		/// </summary>
		public IGenericRepositoryCurd<EducationLevel> EducationLevels
        {
            get
            {
                if (_educationLevels == null) { _educationLevels = new GenericRepositoryCurd<EducationLevel>(DbContext as ApplicationDbContext); }
                return _educationLevels;
            }
        }

		private IGenericRepositoryCurd<JobLocation> _jobLocations;
		public IGenericRepositoryCurd<JobLocation> JobLocations
        {
            get
            {
                if (_jobLocations == null) { _jobLocations = new GenericRepositoryCurd<JobLocation>(DbContext as ApplicationDbContext); }
                return _jobLocations;
            }
        }

		private IGenericRepositoryCurd<Technical> _technicals;
		public IGenericRepositoryCurd<Technical> Technicals
        {
            get
            {
                if (_technicals == null) { _technicals = new GenericRepositoryCurd<Technical>(DbContext as ApplicationDbContext); }
                return _technicals;
            }
        }

		private IGenericRepositoryCurd<TechnicalLevel> _technicalLevels;
		public IGenericRepositoryCurd<TechnicalLevel> TechnicalLevels
        {
            get
            {
                if (_technicalLevels == null) { _technicalLevels = new GenericRepositoryCurd<TechnicalLevel>(DbContext as ApplicationDbContext); }
                return _technicalLevels;
            }
        }

		private IGenericRepositoryCurd<Language> _languages;
		public IGenericRepositoryCurd<Language> Languages
        {
            get
            {
                if (_languages == null) { _languages = new GenericRepositoryCurd<Language>(DbContext as ApplicationDbContext); }
                return _languages;
            }
        }

		private IGenericRepositoryCurd<LanguageLevel> _languageLevels;
		public IGenericRepositoryCurd<LanguageLevel> LanguageLevels
        {
            get
            {
                if (_languageLevels == null) { _languageLevels = new GenericRepositoryCurd<LanguageLevel>(DbContext as ApplicationDbContext); }
                return _languageLevels;
            }
        }

		private IGenericRepositoryCurd<ProjectType> _projectTypes;
        public IGenericRepositoryCurd<ProjectType> ProjectTypes
        {
            get
            {
                if (_projectTypes == null) { _projectTypes = new GenericRepositoryCurd<ProjectType>(DbContext as ApplicationDbContext); }
                return _projectTypes;
            }
        }

		private IGenericRepositoryCurd<EducationalEntity> _educationalEntities;
		public IGenericRepositoryCurd<EducationalEntity> EducationalEntities
        {
            get
            {
                if (_educationalEntities == null) { _educationalEntities = new GenericRepositoryCurd<EducationalEntity>(DbContext as ApplicationDbContext); }
                return _educationalEntities;
            }
        }

		private IGenericRepositoryCurd<UserIdentityNotification> _userIdentityNotifications;
		/// <summary>
		/// The notification, group and template repositories for email and SMS follow the same
		/// pattern and commit through the same Save as user data.
		/// </summary>
		public IGenericRepositoryCurd<UserIdentityNotification> UserIdentityNotifications
		{
			get
			{
				if (_userIdentityNotifications == null) { _userIdentityNotifications = new GenericRepositoryCurd<UserIdentityNotification>(DbContext as ApplicationDbContext); }
				return _userIdentityNotifications;
			}
		}

		private IGenericRepositoryCurd<EmailNotification> _emailNotifications;
		public IGenericRepositoryCurd<EmailNotification> EmailNotifications
		{
			get
			{
				if (_emailNotifications == null) { _emailNotifications = new GenericRepositoryCurd<EmailNotification>(DbContext as ApplicationDbContext); }
				return _emailNotifications;
			}
		}

		private IGenericRepositoryCurd<SmsNotification> _smsNotifications;
		public IGenericRepositoryCurd<SmsNotification> SmsNotifications
		{
			get
			{
				if (_smsNotifications == null) { _smsNotifications = new GenericRepositoryCurd<SmsNotification>(DbContext as ApplicationDbContext); }
				return _smsNotifications;
			}
		}

		private IGenericRepositoryCurd<EmailGroup> _emailGroups;
		public IGenericRepositoryCurd<EmailGroup> EmailGroups
		{
			get
			{
				if (_emailGroups == null) { _emailGroups = new GenericRepositoryCurd<EmailGroup>(DbContext as ApplicationDbContext); }
				return _emailGroups;
			}
		}

		private IGenericRepositoryCurd<SmsGroup> _smsGroups;
		public IGenericRepositoryCurd<SmsGroup> SmsGroups
		{
			get
			{
				if (_smsGroups == null) { _smsGroups = new GenericRepositoryCurd<SmsGroup>(DbContext as ApplicationDbContext); }
				return _smsGroups;
			}
		}

		private IGenericRepositoryCurd<EmailTemplate> _emailTemplates;
		public IGenericRepositoryCurd<EmailTemplate> EmailTemplates
		{
			get
			{
				if (_emailTemplates == null) { _emailTemplates = new GenericRepositoryCurd<EmailTemplate>(DbContext as ApplicationDbContext); }
				return _emailTemplates;
			}
		}

		private IGenericRepositoryCurd<SmsTemplate> _smsTemplates;
		public IGenericRepositoryCurd<SmsTemplate> SmsTemplates
		{
			get
			{
				if (_smsTemplates == null) { _smsTemplates = new GenericRepositoryCurd<SmsTemplate>(DbContext as ApplicationDbContext); }
				return _smsTemplates;
			}
		}

		private IGenericRepositoryCurd<RelationType> _relationTypes;
		/// <summary>
		/// RelationTypes is the last repository built as GenericRepositoryCurd; the two below use
		/// the narrower repository type.
		/// </summary>
		public IGenericRepositoryCurd<RelationType> RelationTypes
		{
			get
			{
				if (_relationTypes == null) { _relationTypes = new GenericRepositoryCurd<RelationType>(DbContext as ApplicationDbContext); }
				return _relationTypes;
			}


		}

        private IGenericRepository<FormSubmission> _formSubmissions;
        /// <summary>
        /// Typed as IGenericRepository and built as GenericRepository rather than the CRUD variant.
        /// Callers get only that interface's members, none of the Create, Update or Delete methods
        /// defined in GenericRepositoryCurd.
        /// </summary>
        public IGenericRepository<FormSubmission> FormSubmissions
        {
            get
            {
                if (_formSubmissions == null) { _formSubmissions = new GenericRepository<FormSubmission>(DbContext as ApplicationDbContext); }
                return _formSubmissions;
            }

        }

        private IGenericRepository<InitiativeRegister> _initiativeRegisters;
        /// <summary>
        /// Uses the same reduced repository type as FormSubmissions and is created once on first
        /// read.
        /// </summary>
        public IGenericRepository<InitiativeRegister> InitiativeRegisters
        {
            get
            {
                if (_initiativeRegisters == null) { _initiativeRegisters = new GenericRepository<InitiativeRegister>(DbContext as ApplicationDbContext); }
                return _initiativeRegisters;
            }

        }
        #endregion

        #region [Save]

        /// <summary>
        /// Commits all pending changes from every repository in this unit. When DbContext is not an
        /// ApplicationDbContext, the null-conditional call makes this a no-op.
        /// </summary>
        public void Save()
        {
            (DbContext as ApplicationDbContext)?.SaveChanges();
        }

        /// <summary>
        /// A null token falls back to default, meaning no cancellation. With
        /// acceptAllChangesOnSuccess set to true, tracked entries are reset to Unchanged after a
        /// successful save. Unlike Save there is no null check, so DbContext must hold an
        /// ApplicationDbContext here.
        /// </summary>
        public Task SaveChangesAsync(CancellationToken? cancellationToken = default)
        {
            return (DbContext as ApplicationDbContext).SaveChangesAsync(true, cancellationToken ?? default);
        }

        #endregion

        #region [Dispose]

        /// <summary>
        /// Runs once: after the first call _disposed is set, and later calls return at once. Only
        /// the explicit path (disposing true) disposes the context. Any exception from that is
        /// swallowed, so _disposed is still set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                try
                {
                    (DbContext as ApplicationDbContext)?.Dispose();
                }
                catch { }
            }
            _disposed = true;
        }
        #endregion
    }
}
