/*
 * String names for tables, grouped by region: identity, reporting, logging, OpenID, reference,
 * custom user-identity and profile, and notification tables. Reference tables carry a Ref_ prefix
 * and notification tables a Noti_ prefix. Regions only group the source and have no effect at
 * runtime.
 */
namespace  IAM.Shared.Helpers
{
    public static class TableConsts
    {

        #region IdentityDb
        /// <summary>
        /// Short unprefixed names; the UserIdentity tables further down use separate, longer names,
        /// so the two sets do not collide.
        /// </summary>
        public const string IdentityRoles = "Roles";
        public const string IdentityRoleClaims = "RoleClaims";
        public const string IdentityUserRoles = "UserRoles";
        public const string IdentityUsers = "Users";
        #endregion IdentityDb

        #region ReportingDb

        public const string UserProfile = "UserProfiles";
        public const string UserProfileGuardian = "UserProfileGuardians";
        public const string InitiativeRegister = "InitiativeRegisters";
        public const string FormSubmission = "FormSubmissions";
        /// <summary>
        /// These three identity names sit in the ReportingDb region, although they share the
        /// unprefixed style of the IdentityDb names above.
        /// </summary>
        public const string IdentityUserLogins = "UserLogins";
        public const string IdentityUserClaims = "UserClaims";
        public const string IdentityUserTokens = "UserTokens";
        #endregion ReportingDb

        #region Logging

        /// <summary>
        /// A single, singular name, unlike the plural names elsewhere.
        /// </summary>
        public const string Logging = "Log";

        #endregion

        #region Open Ids
        /// <summary>
        /// OpenID-related names, plural and unprefixed; Tokens is distinct from UserTokens and
        /// UserIdentityUserTokens.
        /// </summary>
        public const string IdsApplication = "Applications";
        public const string IdsApplicationRole = "ApplicationRoles";
        public const string IdsApplicationRoleContainer = "ApplicationRoleContainers";
        public const string IdsAuthorization = "Authorizations";
        public const string IdsContainer = "Containers";
        public const string IdsScope = "Scopes";
        public const string IdsToken = "Tokens";
        #endregion

        #region References

        public const string Nationality = "Ref_Nationalities";
        #endregion
        #region IAM Shared
        public const string Country = "Ref_Countries";
        public const string Region = "Ref_Regions";
        public const string City = "Ref_Cities";
        #endregion
        /// <summary>
        /// Sits outside any region but is prefixed like the other reference tables.
        /// </summary>
        public const string RelationType = "Ref_RelationTypes";
        #region Custom added

        /// <summary>
        /// Custom identity names, each prefixed UserIdentity, mirroring the identity set above
        /// under separate names.
        /// </summary>
        public const string UserIdentity = "UserIdentities";
        public const string UserIdentityRole = "UserIdentityRoles";
        public const string UserIdentityRoleClaim = "UserIdentityRoleClaims";
        
        public const string UserIdentitySelectedContainer = "UserIdentitySelectedContainers";

        public const string UserIdentityUserClaim = "UserIdentityUserClaims";
        public const string UserIdentityUserLogin = "UserIdentityUserLogins";
        public const string UserIdentityUserRole = "UserIdentityUserRoles";
        public const string UserIdentityUserToken = "UserIdentityUserTokens";




        /// <summary>
        /// Profile detail tables, followed by their Ref_ lookup tables.
        /// </summary>
        public const string UserProfileEducation = "UserProfileEducations";
        public const string UserProfileExperience = "UserProfileExperiences";
        public const string UserProfileLanguage = "UserProfileLanguages";
        public const string UserProfileProgrammingSkill = "UserProfileProgrammingSkills";
        public const string UserProfileTraining = "UserProfileTrainings";
        public const string UserProfileProject = "UserProfileProjects";
        public const string EducationLevel = "Ref_EducationLevels";
        public const string Technical = "Ref_Technicals";
        public const string TechnicalLevel = "Ref_TechnicalLevels";
        public const string Language = "Ref_Languages";
        public const string ProjectType = "Ref_ProjectTypes";
        public const string JobLocation = "Ref_JobLocations";
        public const string LanguageLevel = "Ref_LanguageLevels";

        public const string EducationalEntity = "Ref_EducationalEntities";
        #endregion

        #region Notification
        /// <summary>
        /// Email and SMS names come in parallel sets: notification, group, group member and
        /// template.
        /// </summary>
        public const string EmailNotification = "Noti_EmailNotifications";
        public const string SmsNotification = "Noti_SmsNotifications";
        /// <summary>
        /// The only notification name without the Noti_ prefix.
        /// </summary>
        public const string UserIdentityNotification = "UserIdentityNotifications";
        public const string EmailGroupEmail = "Noti_EmailGroupEmails";
        public const string EmailGroup = "Noti_EmailGroups";
        public const string EmailTemplate = "Noti_EmailTemplates";
        public const string SmsGroupMobile = "Noti_SmsGroupMobiles";
        public const string SmsGroup = "Noti_SmsGroups";
        public const string SmsTemplate = "Noti_SmsTemplates";
        #endregion


    }
}
