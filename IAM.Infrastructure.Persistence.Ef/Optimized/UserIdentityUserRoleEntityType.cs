/*
 * Describes the UserIdentityUserRole join entity to EF Core as runtime metadata. Each row pairs a
 * UserId with a RoleId, and that pair is the primary key. CreateForeignKey1 ties RoleId to a role,
 * and CreateForeignKey2 ties UserId to a user while adding a UserRoles collection on UserIdentity.
 * Both relationships cascade. CreateAnnotations maps the type to the UserIdentityUserRoles table.
 */
using System.Collections.Generic;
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
    /// Static builders only; the model and entity types passed in are the only state involved.
    /// </summary>
    internal class UserIdentityUserRoleEntityType
    {
        /// <summary>
        /// Both properties come from IdentityUserRole&lt;string&gt; and both form the key, so the
        /// entity has no other data.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserIdentityUserRole",
                typeof(UserIdentityUserRole),
                baseEntityType);

            // Throw after save means a saved assignment cannot be moved to another user; it must
            // be removed and added again.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(IdentityUserRole<string>).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserRole<string>).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // Fixes the column name to UserId regardless of naming conventions.
            userId.AddAnnotation("Relational:ColumnName", "UserId");

            // Also immutable after save, for the same reason as UserId.
            var roleId = runtimeEntityType.AddProperty(
                "RoleId",
                typeof(string),
                propertyInfo: typeof(IdentityUserRole<string>).GetProperty("RoleId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserRole<string>).GetField("<RoleId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // The composite key stops a user from holding the same role twice. For example, a
            // second row (u1, r1) is rejected, while (u1, r2) is allowed.
            var key = runtimeEntityType.AddKey(
                new[] { userId, roleId });
            runtimeEntityType.SetPrimaryKey(key);

            // UserId leads the key, so lookups by user already use the key index; this index
            // covers lookups by role and the RoleId foreign key.
            var index = runtimeEntityType.AddIndex(
                new[] { roleId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Deleting a role removes every assignment of it; no navigation is added on either side of
        /// this relationship.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("RoleId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Deleting a user removes that user's role assignments; required means a row must
        /// reference an existing user.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Exposes the assignments on UserIdentity as an ICollection backed by its
            // auto-property field, so there is navigation only from user to assignments.
            var userRoles = principalEntityType.AddNavigation("UserRoles",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<UserIdentityUserRole>),
                propertyInfo: typeof(UserIdentity).GetProperty("UserRoles", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentity).GetField("<UserRoles>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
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
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserIdentityUserRoles");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
