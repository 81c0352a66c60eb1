/*
 * Reverts the Initial migration by dropping its database tables one at a time through the
 * MigrationBuilder. The tables cover identity, roles, tokens, audit logs, notifications, user
 * profiles, reference data and the QRTZ_* scheduler tables. The calls run in a fixed order: tables
 * that may hold foreign keys are dropped before the tables those keys could point to. Dropping a
 * table deletes all of its rows, so running this migration down cannot be undone by migrating up
 * again.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using IAM.Infrastructure.Persistence.Ef;

#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Migrations
{
    public partial class Initial : Migration
    {
        /// <summary>
        /// Entity Framework Core calls Down when the database is rolled back past this migration.
        /// The drops run in the order written, and most database engines refuse to drop a table
        /// while another table's foreign key still references it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This first run of drops covers tables that come before every table they could depend
            // on, so none of them blocks a later drop.
            migrationBuilder.DropTable(
                name: "ApplicationRoleContainers");

            migrationBuilder.DropTable(
                name: "AuditLogs");

            migrationBuilder.DropTable(
                name: "DataProtectionKeys");

            migrationBuilder.DropTable(
                name: "Noti_EmailGroupEmails");

            migrationBuilder.DropTable(
                name: "Noti_EmailNotifications");

            migrationBuilder.DropTable(
                name: "Noti_EmailTemplates");

            migrationBuilder.DropTable(
                name: "Noti_SMSNotifications");

            // These QRTZ_* tables are dropped before QRTZ_TRIGGERS and QRTZ_JOB_DETAILS further
            // down, so any trigger-detail row keyed to a trigger is already gone.
            migrationBuilder.DropTable(
                name: "QRTZ_BLOB_TRIGGERS");

            migrationBuilder.DropTable(
                name: "QRTZ_CALENDARS");

            migrationBuilder.DropTable(
                name: "QRTZ_CRON_TRIGGERS");

            migrationBuilder.DropTable(
                name: "QRTZ_FIRED_TRIGGERS");

            migrationBuilder.DropTable(
                name: "QRTZ_LOCKS");

            migrationBuilder.DropTable(
                name: "QRTZ_PAUSED_TRIGGER_GRPS");

            migrationBuilder.DropTable(
                name: "QRTZ_SCHEDULER_STATE");

            migrationBuilder.DropTable(
                name: "QRTZ_SIMPLE_TRIGGERS");

            migrationBuilder.DropTable(
                name: "QRTZ_SIMPROP_TRIGGERS");

            migrationBuilder.DropTable(
                name: "Scopes");

            migrationBuilder.DropTable(
                name: "Tokens");

            migrationBuilder.DropTable(
                name: "UserIdentityNotifications");

            migrationBuilder.DropTable(
                name: "UserIdentityRoleClaims");

            migrationBuilder.DropTable(
                name: "UserIdentitySelectedContainers");

            migrationBuilder.DropTable(
                name: "UserIdentityUserClaims");

            migrationBuilder.DropTable(
                name: "UserIdentityUserLogins");

            migrationBuilder.DropTable(
                name: "UserIdentityUserRoles");

            migrationBuilder.DropTable(
                name: "UserIdentityUserTokens");

            migrationBuilder.DropTable(
                name: "UserProfileEducations");

            migrationBuilder.DropTable(
                name: "UserProfileExperiences");

            migrationBuilder.DropTable(
                name: "UserProfileLanguages");

            migrationBuilder.DropTable(
                name: "UserProfileProgrammingSkills");

            migrationBuilder.DropTable(
                name: "UserProfileProjects");

            migrationBuilder.DropTable(
                name: "UserProfileTrainings");

            // From here on, the tables are ones the tables dropped earlier may reference. For
            // example, ApplicationRoles comes only after ApplicationRoleContainers has been
            // dropped.
            migrationBuilder.DropTable(
                name: "ApplicationRoles");

            migrationBuilder.DropTable(
                name: "Noti_EmailGroups");

            // QRTZ_TRIGGERS is dropped after the cron, simple, simprop and blob trigger tables.
            migrationBuilder.DropTable(
                name: "QRTZ_TRIGGERS");

            migrationBuilder.DropTable(
                name: "Authorizations");

            migrationBuilder.DropTable(
                name: "Containers");

            migrationBuilder.DropTable(
                name: "Ref_EducationLevels");

            migrationBuilder.DropTable(
                name: "Ref_JobLocations");

            migrationBuilder.DropTable(
                name: "Ref_LanguageLevels");

            migrationBuilder.DropTable(
                name: "Ref_Languages");

            migrationBuilder.DropTable(
                name: "Ref_TechnicalLevels");

            migrationBuilder.DropTable(
                name: "Ref_Technicals");

            migrationBuilder.DropTable(
                name: "Ref_ProjectTypes");

            migrationBuilder.DropTable(
                name: "UserProfiles");

            migrationBuilder.DropTable(
                name: "UserIdentityRoles");

            // QRTZ_JOB_DETAILS is dropped after QRTZ_TRIGGERS is gone.
            migrationBuilder.DropTable(
                name: "QRTZ_JOB_DETAILS");

            migrationBuilder.DropTable(
                name: "Applications");

            migrationBuilder.DropTable(
                name: "Ref_Cities");

            migrationBuilder.DropTable(
                name: "Ref_Nationalities");

            // UserIdentities is dropped after every UserIdentity* child table and UserProfiles
            // above it.
            migrationBuilder.DropTable(
                name: "UserIdentities");

            migrationBuilder.DropTable(
                name: "Ref_Regions");

            // Ref_Countries is dropped last, after Ref_Regions and Ref_Cities, which may point to
            // it.
            migrationBuilder.DropTable(
                name: "Ref_Countries");
        }
    }
}
