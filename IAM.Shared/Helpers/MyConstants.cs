/*
 * Shared constants grouped by region: SignalR connection names, role names, claim types,
 * authorization area and policy names, and profile keys.
 */
namespace  IAM.Shared.Helpers
{
    public static class MyConstants
    {
        public const int MinorAge = 17;
        #region SignalR 
        /// <summary>
        /// Holds the same text as RoleAdmin, so comparisons by value cannot tell the two apart.
        /// </summary>
        public const string ConnectionAdmins = "admin";
        public const string ConnectionOperations = "operation";

        #endregion

        #region AspNetRoles


        public const string RoleAdmin = "admin";
        public const string RolePortal = "portal";
        public const string RoleUser = "user";

        #endregion

        #region AspNetUsers

        public const string ClaimEmailConfirmed = "EmailConfirmed";
        public const string ClaimMobileConfirmed = "MobileConfirmed";
        public const string ClaimLastLogin = "LastLogin";
        public const string ClaimCompany = "Company";

        #endregion

        #region Authorization
        public const string AreaClient = "Client";
        /// <summary>
        /// None of the policy values equals a role value or AreaClient, so a policy and a role
        /// never share a name here.
        /// </summary>
        public const string PolicyAdmin = "AdminPolicy";
        public const string PolicyClient = "AdminClient";
        public const string PolicyEmployee = "PolicyEmployee";
        public const string PolicyOperation = "PolicyOperation";
        public const string PolicyWarehouse = "PolicyWarehouse";
        public const string PolicyCompany = "PolicyCompany";
        #endregion

        #region My Profile
        /// <summary>
        /// Apart from Health_HasProblemDescription, each key's value equals its constant name.
        /// </summary>
        public const string Social_Github = "Social_Github";
        public const string Social_Twitter = "Social_Twitter";
        public const string Social_LinkedIn = "Social_LinkedIn";
        public const string Social_StackOverFlow = "Social_StackOverFlow";
        public const string Social_Personal = "Social_Personal";
        public const string Health_HasProblem = "Health_HasProblem";
        /// <summary>
        /// The stored key is the value Health_ProblemDescription, not the constant's name, so
        /// anything matching by text must use that value.
        /// </summary>
        public const string Health_HasProblemDescription = "Health_ProblemDescription";
        public const string MotherSaudiId = "MotherSaudiId";
        public const string IsSaudiMother = "IsSaudiMother";
        #endregion
    }
}
