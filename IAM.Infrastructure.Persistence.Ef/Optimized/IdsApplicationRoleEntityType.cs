/*
 * Describes an application role to Entity Framework Core's runtime model, stored in table
 * ApplicationRoles; it ties an IdsApplication to a UserIdentityRole and carries display names.
 * Create registers the columns, primary key and indexes. CreateForeignKey1 and CreateForeignKey2
 * then link the role to its application and to its identity role by looking up properties and the
 * principals' Id keys by name, so the principals' Create calls must come first. CreateAnnotations
 * sets the relational mapping. The role is in turn the principal for the container links built in
 * IdsApplicationRoleContainerEntityType.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;

#pragma warning disable 219, 612, 618

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class IdsApplicationRoleEntityType
    {
        /// <summary>
        /// Returns the entity type for the foreign-key builders and for
        /// IdsApplicationRoleContainerEntityType, whose role foreign key finds this type's Id key
        /// by name.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsApplicationRole",
                typeof(IdsApplicationRole),
                baseEntityType);

            // Id is the only primary-key column and is never generated by EF, so the caller must
            // assign it before insert. Throw after save forbids changing it once stored, and the
            // converter turns IdsApplicationRoleId into the column value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(IdsApplicationRoleId),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new IdsApplicationRoleIdConverter());

            // Unlike Id, IdsApplicationId is a plain long with no converter and may be changed
            // after save, which moves the role to another application.
            var idsApplicationId = runtimeEntityType.AddProperty(
                "IdsApplicationId",
                typeof(long),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("IdsApplicationId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<IdsApplicationId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Name is required and limited to 50 characters; NameAlt below has the same limit but
            // may be null.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                maxLength: 50,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var nameAlt = runtimeEntityType.AddProperty(
                "NameAlt",
                typeof(string),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("NameAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<NameAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: true,
                maxLength: 50,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // RoleId is a required string with no maxLength, so this model sets no length bound on
            // it. It is the foreign-key column toward UserIdentityRole.
            var roleId = runtimeEntityType.AddProperty(
                "RoleId",
                typeof(string),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("RoleId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<RoleId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var key = runtimeEntityType.AddKey(
                new[] { id });

            runtimeEntityType.SetPrimaryKey(key);

            // Both indexes sit on foreign-key columns, serving joins from an application or an
            // identity role to its application roles and the dependent checks a delete needs.
            // Neither index is unique, so one application may hold several roles that reference
            // the same identity role.
            var index = runtimeEntityType.AddIndex(
                new[] { idsApplicationId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { roleId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links IdsApplicationId to IdsApplication's Id. With DeleteBehavior.Restrict, deleting an
        /// application does not remove its roles, and the delete is rejected while roles still
        /// reference it. This differs from the container links, which cascade when a role is
        /// deleted.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsApplicationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                required: true,
                unique: false,
                ownership: false);

            var idsApplicationPrincipalToDependent = declaringEntityType.AddNavigation("IdsApplication",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsApplication),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("IdsApplication", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<IdsApplication>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The application's role collection is read-only to callers, so
            // PropertyAccessMode.Field makes EF load and track roles through the private
            // _idsApplicationRoles field.
            var idsApplicationRolesNav = principalEntityType.AddNavigation("IdsApplicationRoles",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IdsApplicationRole>),
                propertyInfo: typeof(IdsApplication).GetProperty("IdsApplicationRoles", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplication).GetField("_idsApplicationRoles", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Links the string RoleId to UserIdentityRole's Id, again with Restrict, so an identity
        /// role cannot be removed while application roles still point at it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("RoleId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                required: true,
                unique: false,
                ownership: false);

            // The navigation is named Role but typed UserIdentityRole. Its inverse is the
            // IdsApplicationRoles collection on UserIdentityRole, backed by _idsApplicationRoles.
            var rolePrincipalToDependent = declaringEntityType.AddNavigation("Role",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserIdentityRole),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("Role", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("<Role>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var idsApplicationRolesNav = principalEntityType.AddNavigation("IdsApplicationRoles",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IdsApplicationRole>),
                propertyInfo: typeof(UserIdentityRole).GetProperty("IdsApplicationRoles", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentityRole).GetField("_idsApplicationRoles", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the entity to the ApplicationRoles table. The null function, SQL query, view
            // and schema entries leave it a plain table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ApplicationRoles");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
