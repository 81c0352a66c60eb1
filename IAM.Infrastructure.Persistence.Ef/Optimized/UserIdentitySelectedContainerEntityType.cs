/*
 * Describes the UserIdentitySelectedContainer entity to EF Core as runtime metadata. Each row
 * links a user, an IdsContainer and an IdsApplication through a three-part key. Create defines the
 * properties, the key and two indexes. The three foreign-key builders each attach one relationship
 * with navigations on both ends. CreateAnnotations maps the type to the
 * UserIdentitySelectedContainers table. Create must run on this type, and each principal must have
 * its Id key, before the foreign-key builders, since they find the properties and keys by name.
 */
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Static builders with no fields; each call works only on the entity types it is given.
    /// </summary>
    internal class UserIdentitySelectedContainerEntityType
    {
        /// <summary>
        /// All three key parts take Throw after save, so a saved row cannot be moved to another
        /// user, container or application; the change has to be a delete followed by an insert.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserIdentitySelectedContainer",
                typeof(UserIdentitySelectedContainer),
                baseEntityType);

            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // Stored through IdsContainerIdConverter, so the column holds the converter's provider
            // value rather than the IdsContainerId object; queries and keys compare those
            // converted values.
            var idsContainerId = runtimeEntityType.AddProperty(
                "IdsContainerId",
                typeof(IdsContainerId),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("IdsContainerId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<IdsContainerId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new IdsContainerIdConverter());

            // A plain long, unlike IdsContainerId, so it needs no converter.
            var idsApplicationId = runtimeEntityType.AddProperty(
                "IdsApplicationId",
                typeof(long),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("IdsApplicationId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<IdsApplicationId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // The composite key allows one row per user, container and application combination.
            // For example, (u1, c1, 5) and (u1, c1, 6) can both exist, but a second (u1, c1, 5) is
            // rejected.
            var key = runtimeEntityType.AddKey(
                new[] { userId, idsContainerId, idsApplicationId });
            runtimeEntityType.SetPrimaryKey(key);

            // UserId leads the composite key, so lookups by user can use the key index; the other
            // two key columns get their own indexes for the foreign keys and for reverse lookups.
            var index = runtimeEntityType.AddIndex(
                new[] { idsApplicationId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { idsContainerId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links IdsApplicationId to the application's Id with cascade, so deleting an application
        /// deletes its selections; required means a row must point at an existing application.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsApplicationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // The dependent side gets a reference navigation read through the compiler-named
            // backing field of the auto-property IdsApplication.
            var idsApplication = declaringEntityType.AddNavigation("IdsApplication",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsApplication),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("IdsApplication", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<IdsApplication>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The principal side gets a read-only collection backed by the private
            // userIdentitySelectedContainers field, which EF Core fills because the exposed
            // IReadOnlyCollection cannot be added to.
            var userIdentitySelectedContainers = principalEntityType.AddNavigation("UserIdentitySelectedContainers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserIdentitySelectedContainer>),
                propertyInfo: typeof(IdsApplication).GetProperty("UserIdentitySelectedContainers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplication).GetField("userIdentitySelectedContainers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same shape as CreateForeignKey1 but for containers: deleting an IdsContainer cascades to
        /// its selection rows.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsContainerId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var idsContainer = declaringEntityType.AddNavigation("IdsContainer",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsContainer),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("IdsContainer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<IdsContainer>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // PropertyAccessMode.Field makes EF Core read and write the private field directly
            // rather than go through the UserIdentitySelectedContainers property.
            var userIdentitySelectedContainers = principalEntityType.AddNavigation("UserIdentitySelectedContainers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserIdentitySelectedContainer>),
                propertyInfo: typeof(IdsContainer).GetProperty("UserIdentitySelectedContainers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("userIdentitySelectedContainers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Restrict, unlike the other two relationships, means deleting a UserIdentity that still
        /// has selection rows fails instead of removing them, so those rows must be deleted first.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                required: true);

            var user = declaringEntityType.AddNavigation("User",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserIdentity),
                propertyInfo: typeof(UserIdentitySelectedContainer).GetProperty("User", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentitySelectedContainer).GetField("<User>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Backed by UserIdentity's _userIdentitySelectedContainers field and also set to field
            // access, so the collection is populated without using its read-only property.
            var userIdentitySelectedContainers = principalEntityType.AddNavigation("UserIdentitySelectedContainers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserIdentitySelectedContainer>),
                propertyInfo: typeof(UserIdentity).GetProperty("UserIdentitySelectedContainers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentity).GetField("_userIdentitySelectedContainers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Sets only the table name; the null entries leave the schema, view, function and SQL
        /// query unmapped.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserIdentitySelectedContainers");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
