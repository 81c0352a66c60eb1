/*
 * Builds the runtime Entity Framework Core metadata for UserProfileExperience, mapping its
 * properties, key, indexes, relationships and table. Create must run first, because both
 * foreign-key methods look up the JobLocationId and UserProfileId properties by name on the entity
 * type it returns. Those methods also need each principal entity type to already have a key on its
 * own "Id" property. CreateForeignKey2 also wires the inverse collection on UserProfile.
 * CreateAnnotations then maps the type to the UserProfileExperiences table.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class UserProfileExperienceEntityType
    {
        /// <summary>
        /// Registers the entity type on the given model and returns it so that the foreign-key and
        /// annotation methods can be applied to the same instance; with the default null base type
        /// it is not part of an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // Snapshot change tracking makes EF keep a copy of the original values and detect
            // edits by comparing against it, so the entity needs no change-notification
            // interfaces.
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfileExperience",
                typeof(UserProfileExperience),
                baseEntityType,
                false,
                null,
                ChangeTrackingStrategy.Snapshot,
                null,
                false,
                null);
            // Each property is bound through the public instance property and the backing field of
            // that auto-property; DeclaredOnly means the lookups find only members declared on
            // UserProfileExperience itself. Throw as the after-save behavior makes SaveChanges
            // fail if Id is changed once the row exists, and the converter turns the strongly
            // typed id into a value the database can store.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(UserProfileExperienceId),
                typeof(UserProfileExperience).GetProperty("Id", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<Id>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new UserProfileExperienceIdConverter());
            // The maximum length of 50 limits the column size for Employer, and JobTitle gets the
            // same limit further down.
            runtimeEntityType.AddProperty(
                "Employer",
                typeof(string),
                typeof(UserProfileExperience).GetProperty("Employer", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<Employer>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                maxLength: 50);
            // EndDate is nullable to match DateOnly?. It shares the DateOnlyConverter and
            // DateOnlyComparer with StartDate, so both dates are stored and compared the same way.
            var endDate = runtimeEntityType.AddProperty(
                "EndDate",
                typeof(DateOnly?),
                typeof(UserProfileExperience).GetProperty("EndDate", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<EndDate>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                nullable: true,
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());
            // Plain bool properties need no converter or comparer, since the provider maps them
            // directly.
            runtimeEntityType.AddProperty(
                "InsideKingdom",
                typeof(bool),
                typeof(UserProfileExperience).GetProperty("InsideKingdom", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<InsideKingdom>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic));
            runtimeEntityType.AddProperty(
                "IsGovernance",
                typeof(bool),
                typeof(UserProfileExperience).GetProperty("IsGovernance", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<IsGovernance>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic));
            // JobDescription allows up to 200 characters, four times the limit of the other string
            // columns.
            runtimeEntityType.AddProperty(
                "JobDescription",
                typeof(string),
                typeof(UserProfileExperience).GetProperty("JobDescription", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<JobDescription>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                maxLength: 200);
            // Kept in a variable because it is reused below as the column of an index;
            // CreateForeignKey1 later finds it again by name.
            var jobLocationId = runtimeEntityType.AddProperty(
                "JobLocationId",
                typeof(JobLocationId),
                typeof(UserProfileExperience).GetProperty("JobLocationId", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<JobLocationId>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                valueConverter: new JobLocationIdConverter());
            runtimeEntityType.AddProperty(
                "JobTitle",
                typeof(string),
                typeof(UserProfileExperience).GetProperty("JobTitle", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<JobTitle>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                maxLength: 50);
            runtimeEntityType.AddProperty(
                "StartDate",
                typeof(DateOnly),
                typeof(UserProfileExperience).GetProperty("StartDate", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<StartDate>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());
            // StillWorking is a nullable bool, so besides true and false it can be left unset.
            runtimeEntityType.AddProperty(
                "StillWorking",
                typeof(bool?),
                typeof(UserProfileExperience).GetProperty("StillWorking", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<StillWorking>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                nullable: true);
            var userProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(UserProfileId),
                typeof(UserProfileExperience).GetProperty("UserProfileId", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<UserProfileId>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                valueConverter: new UserProfileIdConverter());
            // The single-column key on Id becomes the primary key and identifies each row.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);
            // Each foreign-key column gets its own single-column index, which speeds up lookups
            // and joins from a JobLocation or UserProfile to its experiences.
            runtimeEntityType.AddIndex(
                new[] { jobLocationId });
            runtimeEntityType.AddIndex(
                new[] { userProfileId });
            return runtimeEntityType;
        }

        /// <summary>
        /// Links JobLocationId to the principal's key on "Id". FindProperty and FindKey return null
        /// if Create or the principal's setup has not run yet, so the call order matters. With
        /// required set, every experience must point to an existing JobLocation, and with Cascade,
        /// deleting a JobLocation also deletes its experiences.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("JobLocationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);
            // Adds the JobLocation reference navigation on the dependent side, which is what the
            // true argument marks, so a loaded experience exposes its location.
            declaringEntityType.AddNavigation("JobLocation",
                runtimeForeignKey,
                true,
                typeof(JobLocation),
                typeof(UserProfileExperience).GetProperty("JobLocation", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<JobLocation>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic));
            return runtimeForeignKey;
        }

        /// <summary>
        /// Builds the same kind of required, cascading link from UserProfileId to the UserProfile
        /// key on "Id", so deleting a profile deletes its experiences.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);
            declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                true,
                typeof(UserProfile),
                typeof(UserProfileExperience).GetProperty("UserProfile", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfileExperience).GetField("<UserProfile>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic));
            // Adds the inverse collection on UserProfile, which is not on the dependent side,
            // hence false. The Field access mode makes EF read and fill the
            // _userProfileExperiences field directly, because the public property is only an
            // IReadOnlyCollection.
            principalEntityType.AddNavigation("UserProfileExperiences",
                runtimeForeignKey,
                false,
                typeof(IReadOnlyCollection<UserProfileExperience>),
                typeof(UserProfile).GetProperty("UserProfileExperiences", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(UserProfile).GetField("_userProfileExperiences", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                PropertyAccessMode.Field);
            return runtimeForeignKey;
        }

        /// <summary>
        /// Maps the entity to the UserProfileExperiences table. The null schema leaves it in the
        /// database's default schema, and the null view, function and SQL-query annotations mean it
        /// is not mapped to any of those.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfileExperiences");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
