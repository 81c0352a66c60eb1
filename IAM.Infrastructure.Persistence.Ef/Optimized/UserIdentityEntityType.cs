/*
 * Describes the UserIdentity entity to Entity Framework Core as fixed runtime metadata, built in
 * code instead of being discovered by convention. Create adds the entity type to the supplied
 * RuntimeModel. It then adds each mapped property with its CLR type, reflected getter and backing
 * field, sets the primary key on Id and adds two indexes. CreateAnnotations then maps that same
 * entity type to the UserIdentities table. CreateAnnotations takes the RuntimeEntityType that
 * Create returns, so Create has to run first.
 */
using System;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ValueGeneration;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds only static methods, so it is never instantiated; it only fills in the model it is
    /// handed.
    /// </summary>
    internal class UserIdentityEntityType
    {
        /// <summary>
        /// A null baseEntityType adds UserIdentity with no base type in the model, so the
        /// properties it inherits from IdentityUser&lt;string&gt; are all mapped here as its own
        /// columns.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // Registers the entity under its full type name together with its CLR type, and every
            // property, key and index below hangs off the returned object.
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserIdentity",
                typeof(UserIdentity),
                baseEntityType);

            // Id is looked up on IdentityUser<string> because DeclaredOnly finds only members
            // declared on that exact type, not on UserIdentity. PreferField makes EF read and
            // write the auto-property backing field directly, bypassing the property accessors.
            // PropertySaveBehavior.Throw makes EF raise an error if Id is changed after the entity
            // has been saved, which protects the primary key.
            var Id = runtimeEntityType.AddProperty(
                "Id",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // No nullable argument is passed for this int column, so it is mapped as required.
            var AccessFailedCount = runtimeEntityType.AddProperty(
                "AccessFailedCount",
                typeof(int),
                typeof(IdentityUser<string>).GetProperty("AccessFailedCount", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<AccessFailedCount>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            // As a concurrency token, the value EF originally loaded is added to the WHERE clause
            // of updates and deletes. If another writer changed the row first, zero rows match and
            // EF raises DbUpdateConcurrencyException instead of overwriting that change.
            var ConcurrencyStamp = runtimeEntityType.AddProperty(
                "ConcurrencyStamp",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("ConcurrencyStamp", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<ConcurrencyStamp>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: true);

            // maxLength 256 caps the column size; an email longer than that fails at the database,
            // not in this mapping.
            var Email = runtimeEntityType.AddProperty(
                "Email",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("Email", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<Email>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 256);

            var EmailConfirmed = runtimeEntityType.AddProperty(
                "EmailConfirmed",
                typeof(bool),
                typeof(IdentityUser<string>).GetProperty("EmailConfirmed", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<EmailConfirmed>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            var LockoutEnabled = runtimeEntityType.AddProperty(
                "LockoutEnabled",
                typeof(bool),
                typeof(IdentityUser<string>).GetProperty("LockoutEnabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<LockoutEnabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            // Nullable DateTimeOffset, so a row can hold no lockout end at all.
            var LockoutEnd = runtimeEntityType.AddProperty(
                "LockoutEnd",
                typeof(DateTimeOffset?),
                typeof(IdentityUser<string>).GetProperty("LockoutEnd", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<LockoutEnd>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true);

            // Same 256 limit as Email; this column is the one indexed below for email lookups.
            var NormalizedEmail = runtimeEntityType.AddProperty(
                "NormalizedEmail",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("NormalizedEmail", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<NormalizedEmail>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 256);

            var NormalizedUserName = runtimeEntityType.AddProperty(
                "NormalizedUserName",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("NormalizedUserName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<NormalizedUserName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 256);

            // No maxLength is given, so the provider's default string column type is used for the
            // hash.
            var PasswordHash = runtimeEntityType.AddProperty(
                "PasswordHash",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("PasswordHash", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<PasswordHash>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true);

            var PhoneNumber = runtimeEntityType.AddProperty(
                "PhoneNumber",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("PhoneNumber", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<PhoneNumber>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true);

            var PhoneNumberConfirmed = runtimeEntityType.AddProperty(
                "PhoneNumberConfirmed",
                typeof(bool),
                typeof(IdentityUser<string>).GetProperty("PhoneNumberConfirmed", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<PhoneNumberConfirmed>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            var SecurityStamp = runtimeEntityType.AddProperty(
                "SecurityStamp",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("SecurityStamp", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<SecurityStamp>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true);

            var TwoFactorEnabled = runtimeEntityType.AddProperty(
                "TwoFactorEnabled",
                typeof(bool),
                typeof(IdentityUser<string>).GetProperty("TwoFactorEnabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<TwoFactorEnabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            var UserName = runtimeEntityType.AddProperty(
                "UserName",
                typeof(string),
                typeof(IdentityUser<string>).GetProperty("UserName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(IdentityUser<string>).GetField("<UserName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 256);

            // Unlike the properties above, this one is declared on UserIdentity itself, so
            // reflection targets that type. UserProfileIdConverter translates the strongly typed
            // id to and from a value the database can store, and nullable lets a user identity
            // exist without a linked profile.
            var UserProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(UserProfileId?),
                typeof(UserIdentity).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(UserIdentity).GetField("<UserProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                valueConverter: new UserProfileIdConverter());

            // The key has a single part, Id, matching the afterSaveBehavior rule set on that
            // property.
            var key = runtimeEntityType.AddKey(
                new[] { Id });
            runtimeEntityType.SetPrimaryKey(key);

            // This index is not unique, so the database itself does not stop two rows from sharing
            // a normalized email.
            var index = runtimeEntityType.AddIndex(
                new[] { NormalizedEmail });

            // Relational:Name fixes the database name of the index instead of leaving it to naming
            // conventions.
            index.AddAnnotation("Relational:Name", "EmailIndex");

            // unique: true makes the database reject a second row with the same normalized user
            // name, so this index enforces user name uniqueness.
            var index0 = runtimeEntityType.AddIndex(
                new[] { NormalizedUserName },
                unique: true);

            index0.AddAnnotation("Relational:Name", "UserNameIndex");

            // Returned so the caller can pass the same instance to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Adds relational annotations only; properties, keys and indexes must already be in place
        /// from Create.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null FunctionName, SqlQuery, ViewName and ViewSchema mean the entity is not mapped
            // to a table-valued function, a raw SQL query or a view. A null Schema leaves the
            // table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The one non-null annotation: every query and update for UserIdentity targets the
            // UserIdentities table.
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserIdentities");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
