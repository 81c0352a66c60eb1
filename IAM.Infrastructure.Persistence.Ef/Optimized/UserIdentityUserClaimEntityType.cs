/*
 * Describes the UserIdentityUserClaim entity to EF Core as runtime metadata. Create registers a
 * generated int key, optional claim type and value, a required UserId with a fixed column name,
 * and an index on UserId. CreateForeignKey1 links UserId to the principal's Id with cascade delete
 * and adds a Claims collection on UserIdentity. CreateAnnotations maps the type to the
 * UserIdentityUserClaims table.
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
    /// Holds only static builders, so no state is kept between calls.
    /// </summary>
    internal class UserIdentityUserClaimEntityType
    {
        /// <summary>
        /// All scalar properties come from IdentityUserClaim&lt;string&gt;; none are declared on
        /// UserIdentityUserClaim itself.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserIdentityUserClaim",
                typeof(UserIdentityUserClaim),
                baseEntityType);

            // The database assigns this integer on insert, and changing it after the row is saved
            // makes SaveChanges throw.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(int),
                propertyInfo: typeof(IdentityUserClaim<string>).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserClaim<string>).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // Optional like ClaimValue, so an empty claim can still be stored.
            var claimType = runtimeEntityType.AddProperty(
                "ClaimType",
                typeof(string),
                propertyInfo: typeof(IdentityUserClaim<string>).GetProperty("ClaimType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserClaim<string>).GetField("<ClaimType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var claimValue = runtimeEntityType.AddProperty(
                "ClaimValue",
                typeof(string),
                propertyInfo: typeof(IdentityUserClaim<string>).GetProperty("ClaimValue", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserClaim<string>).GetField("<ClaimValue>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Required by omission of nullable, so every claim belongs to a user.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(IdentityUserClaim<string>).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdentityUserClaim<string>).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // Pins the column name to UserId, so the column keeps that name even if naming
            // conventions would pick another.
            userId.AddAnnotation("Relational:ColumnName", "UserId");

            // Keyed by the generated Id alone, so a user can hold the same claim type and value
            // more than once.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Non-unique, because one user can have many claims; it backs the foreign key and
            // claim lookups by user.
            var index = runtimeEntityType.AddIndex(
                new[] { userId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Cascade removes a user's claims when the user is deleted; the navigation exists only on
        /// the principal side, so a claim has no reference back to its user.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Claims is an ICollection backed by its auto-property field, so EF Core can add
            // loaded claims to it directly.
            var claims = principalEntityType.AddNavigation("Claims",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<UserIdentityUserClaim>),
                propertyInfo: typeof(UserIdentity).GetProperty("Claims", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentity).GetField("<Claims>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Only the table name is mapped; the null entries mean no custom schema, view, function or
        /// SQL query.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserIdentityUserClaims");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
