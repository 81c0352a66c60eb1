/*
 * Describes the UserIdentityRole entity to EF Core as runtime metadata. The type has a string key,
 * a concurrency stamp, two extra name columns of its own and length-limited Name and
 * NormalizedName. NormalizedName carries a unique index named RoleNameIndex. CreateAnnotations
 * maps the type to the UserIdentityRoles table. There is no foreign-key builder here, so the type
 * declares no outgoing relationships.
 */
using System.Reflection;
using IAM.Domain.Domains;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Stateless builders; the RuntimeModel passed to Create is the only state they touch.
    /// </summary>
    internal class UserIdentityRoleEntityType
    {
        /// <summary>
        /// Mixes members from two types: Id, ConcurrencyStamp, Name and NormalizedName come from
        /// IdentityRole&lt;string&gt;, while DefaultName and DefaultNameAlt are declared on
        /// UserIdentityRole itself.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserIdentityRole",
                typeof(UserIdentityRole),
                baseEntityType);

            // No ValueGenerated is given for the string key, so the caller must set Id before
            // insert; Throw rejects any change to it after the row is saved.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(string),
                propertyInfo: typeof(IdentityRole<string>).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityRole<string>).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // As a concurrency token, the stored stamp is compared on update and delete, so if
            // another writer changed the row first, SaveChanges fails with a concurrency exception
            // instead of overwriting it.
            var concurrencyStamp = runtimeEntityType.AddProperty(
                "ConcurrencyStamp",
                typeof(string),
                propertyInfo: typeof(IdentityRole<string>).GetProperty("ConcurrencyStamp", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityRole<string>).GetField("<ConcurrencyStamp>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                concurrencyToken: true);

            // Read from UserIdentityRole rather than the Identity base type; it is optional, like
            // DefaultNameAlt below.
            var defaultName = runtimeEntityType.AddProperty(
                "DefaultName",
                typeof(string),
                propertyInfo: typeof(UserIdentityRole).GetProperty("DefaultName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentityRole).GetField("<DefaultName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var defaultNameAlt = runtimeEntityType.AddProperty(
                "DefaultNameAlt",
                typeof(string),
                propertyInfo: typeof(UserIdentityRole).GetProperty("DefaultNameAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentityRole).GetField("<DefaultNameAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The 256-character limit sets the column size, so longer names fail when they are
            // saved, not when they are assigned.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(IdentityRole<string>).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityRole<string>).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 256);

            var normalizedName = runtimeEntityType.AddProperty(
                "NormalizedName",
                typeof(string),
                propertyInfo: typeof(IdentityRole<string>).GetProperty("NormalizedName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityRole<string>).GetField("<NormalizedName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 256);

            // The key is the string Id alone; names are not part of it, so renaming a role keeps
            // its identity.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Unique, so the database rejects two roles with the same NormalizedName even when
            // their Name values differ only in ways that normalization removes.
            var index = runtimeEntityType.AddIndex(
                new[] { normalizedName },
                unique: true);

            // Fixes the database index name instead of leaving it to naming conventions.
            index.AddAnnotation("Relational:Name", "RoleNameIndex");

            return runtimeEntityType;
        }

        /// <summary>
        /// Only the table name is set; the null entries mean no schema, view, function or SQL query
        /// mapping.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserIdentityRoles");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
