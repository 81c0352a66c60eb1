/*
 * Builds the Entity Framework Core runtime metadata for UserProfileTraining: its mapped
 * properties, converters, primary key and index, its required link to UserProfile, and its table
 * annotations. Create must run before CreateForeignKey1, which looks up "UserProfileId" on the
 * type Create returns and the "Id" key on the principal type, so that key must also exist by then.
 * CreateAnnotations then maps the type to the "UserProfileTrainings" table and leaves the schema,
 * view, function and SQL query unset. Every property is accessed through its auto-property backing
 * field in preference to its accessors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds no state of its own; each method acts only on the model objects passed in.
    /// </summary>
    internal class UserProfileTrainingEntityType
    {
        /// <summary>
        /// A null baseEntityType registers UserProfileTraining with no inheritance parent. The
        /// property handles kept in locals are reused below for the key and the index.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfileTraining",
                typeof(UserProfileTraining),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyBag: false);

            // The application must assign Id before insert, since nothing generates it. Changing
            // it after the row is saved throws. The converter maps the strongly typed id to a
            // column value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(UserProfileTrainingId),
                propertyInfo: typeof(UserProfileTraining).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<Id>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueConverter: new UserProfileTrainingIdConverter());

            // EndDate is the only optional date here. A row with no end date stores null. The
            // comparer supplies the equality check used when detecting changes to the DateOnly
            // value.
            runtimeEntityType.AddProperty(
                "EndDate",
                typeof(DateOnly?),
                propertyInfo: typeof(UserProfileTraining).GetProperty("EndDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<EndDate>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());

            // Name is limited to 50 characters, which sets the column length.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(UserProfileTraining).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<Name>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // StartDate is required and uses the same converter and comparer pair as EndDate, so
            // both dates are stored and compared the same way.
            runtimeEntityType.AddProperty(
                "StartDate",
                typeof(DateOnly),
                propertyInfo: typeof(UserProfileTraining).GetProperty("StartDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<StartDate>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());

            // Trainer has the same 50-character limit as Name.
            runtimeEntityType.AddProperty(
                "Trainer",
                typeof(string),
                propertyInfo: typeof(UserProfileTraining).GetProperty("Trainer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<Trainer>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // UserProfileId is saved on update, unlike Id, so a training can be moved to another
            // profile. Its handle is kept for the index below.
            var userProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(UserProfileId),
                propertyInfo: typeof(UserProfileTraining).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<UserProfileId>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new UserProfileIdConverter());

            // The primary key has the single column Id.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // No uniqueness is requested, so many trainings can share one UserProfileId. The index
            // serves lookups of all trainings for a profile.
            var index = runtimeEntityType.AddIndex(
                new[] { userProfileId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links each training to its owning profile. It relies on Create having added
        /// UserProfileId to declaringEntityType and on principalEntityType already having a key on
        /// its Id.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The link is required and cascades, so deleting a profile deletes its trainings.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // The navigation sits on the dependent side, so each training can reach its profile
            // through the UserProfile property.
            var userProfile = declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserProfile),
                propertyInfo: typeof(UserProfileTraining).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileTraining).GetField("<UserProfile>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));

            // The collection navigation is exposed as IReadOnlyCollection but bound to the private
            // _userProfileTrainings field. Loaded trainings therefore go into that field, not
            // through the read-only property.
            var userProfileTrainings = principalEntityType.AddNavigation("UserProfileTrainings",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserProfileTraining>),
                propertyInfo: typeof(UserProfile).GetProperty("UserProfileTrainings", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("_userProfileTrainings", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Call after Create on the same entity type. The null values record that no schema, view,
        /// function or raw SQL query applies.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name here is the same string as the UserProfile collection navigation.
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfileTrainings");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
