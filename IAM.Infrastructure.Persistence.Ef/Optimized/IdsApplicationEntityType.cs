/*
 * Builds Entity Framework Core runtime metadata for the IdsApplication entity. Create registers
 * the type on a RuntimeModel with its scalar properties, primary key and unique ClientId index,
 * and CreateAnnotations then maps it to the Applications table. Each property is bound by
 * reflection to both its public property and its auto-property backing field, so EF Core can read
 * and write values directly. Most properties are declared on OpenIddict's generic application base
 * class, while Logo, LogoAlt and Url are declared on IdsApplication itself. Create must run first,
 * because CreateAnnotations works on the entity type it returns.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using IAM.Domain.Domains;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using OpenIddict.EntityFrameworkCore.Models;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Static holder for the two steps; it keeps no state of its own, so everything it describes
    /// lives in the RuntimeModel passed in.
    /// </summary>
    internal class IdsApplicationEntityType
    {
        /// <summary>
        /// Adds the entity type to model, optionally under baseEntityType, and returns it for the
        /// annotation step. Properties are added before the key and index because those take the
        /// property objects returned here.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The first argument is the entity's model name, the full type name, and the CLR type
            // ties IdsApplication instances to this metadata.
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsApplication",
                typeof(IdsApplication),
                baseEntityType);

            // Id is the long primary key. ValueGenerated.OnAdd lets the store supply the value on
            // insert, and PropertySaveBehavior.Throw makes SaveChanges throw if an already saved
            // entity's key is modified. The lookup targets the closed OpenIddict base type because
            // DeclaredOnly ignores inherited members, so querying IdsApplication would return
            // null.
            var Id = runtimeEntityType.AddProperty(
                "Id",
                typeof(long),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // ClientId may be null at the column level but is limited to 100 characters; the
            // unique index below keeps values distinct across rows.
            var ClientId = runtimeEntityType.AddProperty(
                "ClientId",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("ClientId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<ClientId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 100);

            // No maxLength is given, so the column length is left to the provider's default for
            // strings.
            var ClientSecret = runtimeEntityType.AddProperty(
                "ClientSecret",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("ClientSecret", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<ClientSecret>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Marked as a concurrency token: EF Core puts its original value in the WHERE clause
            // of updates and deletes, and when no row matches it raises
            // DbUpdateConcurrencyException instead of overwriting another writer's change.
            var ConcurrencyToken = runtimeEntityType.AddProperty(
                "ConcurrencyToken",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("ConcurrencyToken", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<ConcurrencyToken>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                concurrencyToken: true,
                maxLength: 50);

            // ConsentType and Type share a 50-character limit; EF Core does not check the length
            // itself on save, the limit shapes the column definition.
            var ConsentType = runtimeEntityType.AddProperty(
                "ConsentType",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("ConsentType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<ConsentType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);

            // DisplayName holds a single string, while DisplayNames below is a separate string
            // column of its own.
            var DisplayName = runtimeEntityType.AddProperty(
                "DisplayName",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("DisplayName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<DisplayName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var DisplayNames = runtimeEntityType.AddProperty(
                "DisplayNames",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("DisplayNames", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<DisplayNames>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Logo is declared on IdsApplication rather than the OpenIddict base, so both
            // reflection lookups target that type.
            var Logo = runtimeEntityType.AddProperty(
                "Logo",
                typeof(string),
                propertyInfo: typeof(IdsApplication).GetProperty("Logo", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplication).GetField("<Logo>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Bound the same way as Logo, as a nullable string with no length limit.
            var LogoAlt = runtimeEntityType.AddProperty(
                "LogoAlt",
                typeof(string),
                propertyInfo: typeof(IdsApplication).GetProperty("LogoAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplication).GetField("<LogoAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Permissions, PostLogoutRedirectUris, Properties, RedirectUris and Requirements each
            // map to one nullable string column with no length limit, so any structure inside the
            // value is handled outside this metadata.
            var Permissions = runtimeEntityType.AddProperty(
                "Permissions",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Permissions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Permissions>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var PostLogoutRedirectUris = runtimeEntityType.AddProperty(
                "PostLogoutRedirectUris",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("PostLogoutRedirectUris", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<PostLogoutRedirectUris>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var Properties = runtimeEntityType.AddProperty(
                "Properties",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Properties", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Properties>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var RedirectUris = runtimeEntityType.AddProperty(
                "RedirectUris",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("RedirectUris", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<RedirectUris>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var Requirements = runtimeEntityType.AddProperty(
                "Requirements",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Requirements", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Requirements>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Limited to 50 characters like ConsentType.
            var Type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Type", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Type>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);

            // Url, the third property declared on IdsApplication, is bound through that type like
            // Logo and LogoAlt.
            var Url = runtimeEntityType.AddProperty(
                "Url",
                typeof(string),
                propertyInfo: typeof(IdsApplication).GetProperty("Url", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplication).GetField("<Url>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // AddKey only creates the key from the Id property object above; SetPrimaryKey on the
            // next line is what makes it the primary key used for identity tracking.
            var key = runtimeEntityType.AddKey(
                new[] { Id });
            runtimeEntityType.SetPrimaryKey(key);

            // The unique index on ClientId makes the database refuse a second application with the
            // same client identifier, so such an insert fails at SaveChanges.
            var index = runtimeEntityType.AddIndex(
                new[] { ClientId },
                unique: true);

            // The returned entity type is the instance CreateAnnotations expects.
            return runtimeEntityType;
        }

        /// <summary>
        /// Attaches the relational mapping to the entity type; call it after Create on the same
        /// instance.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null function name, SQL query and view entries leave the entity mapped to a plain
            // table rather than a database function, raw query or view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema places the table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Rows for this entity are read from and written to the Applications table.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Applications");
            // ViewName and ViewSchema are null so no view mapping is layered over the table.
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
