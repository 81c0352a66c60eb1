/*
 * Describes the IdsToken entity to Entity Framework Core as a prebuilt runtime model rather than
 * through conventions at startup. Create registers the entity type with its columns, primary key
 * and indexes. CreateForeignKey1 and CreateForeignKey2 then link it to the application and
 * authorization entities, and CreateAnnotations maps it to the "Tokens" table. The foreign-key
 * methods look up properties by name, so Create must have run on the token type, and the principal
 * types must already have an "Id" key, before they are called.
 */
namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    using IAM.Domain.Domains;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Metadata.Internal;
    using Microsoft.EntityFrameworkCore.Storage;
    using OpenIddict.EntityFrameworkCore.Models;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Stateless holder of static builders that each act only on the RuntimeModel or
    /// RuntimeEntityType passed in.
    /// </summary>
    internal class IdsTokenEntityType
    {
        /// <summary>
        /// Adds the entity type to the model and returns it for the foreign-key and annotation
        /// steps. When baseEntityType is null, the default, IdsToken is registered as a root type
        /// with no inheritance parent.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsToken",
                typeof(IdsToken),
                baseEntityType);

            // The reflection lookups use the closed OpenIddictEntityFrameworkCoreToken<long,
            // IdsApplication, IdsAuthorization> base type, not IdsToken, because DeclaredOnly
            // finds only members declared on the searched type and these properties sit on the
            // base. The "<Id>k__BackingField" names are auto-property backing fields, which EF
            // reads and writes directly. OnAdd lets the database assign the key on insert, and
            // Throw makes SaveChanges fail if a saved entity's Id is changed.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(long),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Id>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // Neither foreign-key column is given a CLR property or field, so both are shadow
            // properties. Their values live only in the change tracker and are set through the
            // Application navigation, or through the entry's property API. Nullable means a token
            // may exist with no application.
            var applicationId = runtimeEntityType.AddProperty(
                "ApplicationId",
                typeof(long?),
                nullable: true);

            // Nullable, so a token need not belong to an authorization. CreateForeignKey2 binds
            // the Authorization navigation to this shadow column.
            var authorizationId = runtimeEntityType.AddProperty(
                "AuthorizationId",
                typeof(long?),
                nullable: true);

            // Marked as a concurrency token, so EF adds its original value to the WHERE clause of
            // UPDATE and DELETE. If another writer changed it, no row matches and SaveChanges
            // raises DbUpdateConcurrencyException. The value is capped at 50 characters.
            var concurrencyToken = runtimeEntityType.AddProperty(
                "ConcurrencyToken",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("ConcurrencyToken", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<ConcurrencyToken>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                concurrencyToken: true,
                maxLength: 50);
            // Nullable DateTime, like ExpirationDate and RedemptionDate below, so each of these
            // dates can be left unset.
            var creationDate = runtimeEntityType.AddProperty(
                "CreationDate",
                typeof(DateTime?),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("CreationDate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<CreationDate>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var expirationDate = runtimeEntityType.AddProperty(
                "ExpirationDate",
                typeof(DateTime?),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("ExpirationDate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<ExpirationDate>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Payload and Properties get no maxLength, so the provider uses its unbounded string
            // column type for them.
            var payload = runtimeEntityType.AddProperty(
                "Payload",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Payload", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Payload>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var properties = runtimeEntityType.AddProperty(
                "Properties",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Properties", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Properties>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var redemptionDate = runtimeEntityType.AddProperty(
                "RedemptionDate",
                typeof(DateTime?),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("RedemptionDate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<RedemptionDate>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The 100-character limit keeps this column usable in the unique index added below.
            var referenceId = runtimeEntityType.AddProperty(
                "ReferenceId",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("ReferenceId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<ReferenceId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 100);
            // Status, Subject and Type are bounded at 50, 400 and 50 characters. They, together
            // with ApplicationId, form the composite index below.
            var status = runtimeEntityType.AddProperty(
                "Status",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Status", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Status>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            var subject = runtimeEntityType.AddProperty(
                "Subject",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Subject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Subject>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 400);
            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Type>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);


            // The primary key is the single Id column. SetPrimaryKey must follow AddKey because it
            // takes the key object that AddKey returned.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);
            // A single-column index on AuthorizationId, which serves lookups of all tokens for one
            // authorization through the second foreign key.
            runtimeEntityType.AddIndex(
                new[] { authorizationId });

            // Unique, so the database rejects a second row that has the same ReferenceId.
            runtimeEntityType.AddIndex(
                new[] { referenceId },
                unique: true);

            // Column order matters here. A query filtering on ApplicationId, or on ApplicationId
            // plus Status, can use this index as a prefix. A query on Subject or Type alone
            // cannot. The ApplicationId lookups behind the first foreign key also use this prefix.
            runtimeEntityType.AddIndex(
                new[] { applicationId, status, subject, type });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links Token.ApplicationId to the principal's "Id" key and adds navigations on both ends.
        /// FindProperty and FindKey resolve by name, so Create must have run on declaringEntityType
        /// and the principal must already define its Id key. Returns the key so the caller can
        /// finish configuring it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ApplicationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType);

            // onDependent true places this reference navigation on the token side, backed by the
            // Application property declared on the OpenIddict token base type.
            declaringEntityType.AddNavigation("Application",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsApplication),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Application", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Application>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // The inverse collection is declared on the OpenIddict application base type with
            // IdsToken as its token type argument. Loading an application's Tokens therefore
            // yields the tokens whose ApplicationId equals that application's Id.
            principalEntityType.AddNavigation("Tokens",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<IdsToken>),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetProperty("Tokens", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>).GetField("<Tokens>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            return runtimeForeignKey;
        }

        /// <summary>
        /// The same pattern as CreateForeignKey1, applied to the authorization relationship. It
        /// joins the shadow AuthorizationId column to the authorization's "Id" key.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("AuthorizationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType);

            // The token-side reference navigation for this relationship, resolved from the
            // OpenIddict token base type like the other members.
            declaringEntityType.AddNavigation("Authorization",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsAuthorization),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetProperty("Authorization", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreToken<long, IdsApplication, IdsAuthorization>).GetField("<Authorization>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // This second "Tokens" navigation belongs to the authorization type, so it does not
            // clash with the application's navigation of the same name. Its members are looked up
            // on OpenIddictEntityFrameworkCoreAuthorization<long, IdsApplication, IdsToken>.
            principalEntityType.AddNavigation("Tokens",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<IdsToken>),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IdsApplication, IdsToken>).GetProperty("Tokens", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IdsApplication, IdsToken>).GetField("<Tokens>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            return runtimeForeignKey;
        }

        /// <summary>
        /// Sets the relational mapping annotations. Only the table name has a value, so the entity
        /// maps to a table and not to a view, function or raw SQL query.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the provider's default schema. The other null
            // entries likewise state that no view, function or SQL query mapping applies.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Tokens");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
