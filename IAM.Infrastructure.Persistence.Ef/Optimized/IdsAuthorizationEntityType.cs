/*
 * Describes the OpenIddict authorization entity, IdsAuthorization, to Entity Framework Core as
 * runtime metadata, so the model is built from explicit calls rather than by scanning the classes.
 * Create must run first: it registers the entity with its columns, primary key and composite
 * index. CreateForeignKey1 then links the entity to the application entity, which must already
 * have been created with an "Id" key, and adds the navigations on both sides. CreateAnnotations
 * maps the entity to the "Authorizations" table. All three methods mutate the shared
 * RuntimeEntityType passed between them rather than building separate objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using OpenIddict.EntityFrameworkCore.Models;
namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class IdsAuthorizationEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // Registers the entity under its full CLR type name; baseEntityType stays null unless
            // a caller passes one, in which case this type is added as a derived type.
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsAuthorization",
                typeof(IAM.Domain.Domains.IdsAuthorization),
                baseEntityType);

            // Id, like most mapped members below, is declared on the generic OpenIddict base class
            // rather than on IdsAuthorization, so reflection targets that base type; with
            // BindingFlags.DeclaredOnly, a lookup on the derived type would not find it. The field
            // is the auto-property backing field EF writes to directly. OnAdd lets the store
            // produce the value on insert, and PropertySaveBehavior.Throw makes EF throw if the
            // key is changed after it has been saved.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(long),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Id", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Id>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // No property or field info is supplied, so ApplicationId is a shadow property held
            // only in EF's change tracker; it backs the foreign key built in CreateForeignKey1 and
            // is nullable so an authorization can exist without an application.
            var applicationId = runtimeEntityType.AddProperty(
                "ApplicationId",
                typeof(long?),
                nullable: true);
            // Marked as a concurrency token, so EF includes its original value in the WHERE clause
            // of updates and deletes; if another writer changed it, no row matches and EF raises a
            // concurrency exception. The column is capped at 50 characters.
            var concurrencyToken = runtimeEntityType.AddProperty(
                "ConcurrencyToken",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("ConcurrencyToken", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<ConcurrencyToken>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true,
                concurrencyToken: true,
                maxLength: 50);
            // Nullable DateTime, so a missing creation date is stored as NULL rather than as
            // DateTime.MinValue.
            runtimeEntityType.AddProperty(
                "CreationDate",
                typeof(DateTime?),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("CreationDate", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<CreationDate>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true);
            // Stored as unbounded nullable text, since no maxLength is given; Scopes below is
            // mapped the same way.
            runtimeEntityType.AddProperty(
                "Properties",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Properties", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Properties>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true);
            runtimeEntityType.AddProperty(
                "Scopes",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Scopes", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Scopes>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true);
            // Status, Subject and Type keep references because the composite index below needs
            // them; their length caps (50, 400, 50) also bound the width of that index.
            var status = runtimeEntityType.AddProperty(
                "Status",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Status", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Status>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true,
                maxLength: 50);
            var subject = runtimeEntityType.AddProperty(
                "Subject",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Subject", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Subject>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true,
                maxLength: 400);
            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Type", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Type>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                nullable: true,
                maxLength: 50);

            // The key holds only Id; SetPrimaryKey then makes it the key that CreateForeignKey1
            // finds on the principal side of relationships.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Column order matters: ApplicationId leads, so queries filtering on ApplicationId
            // alone, or with Status, Subject and Type added in that order, can use the index. It
            // is not unique, so two authorizations with the same four values are allowed.
            var index0 = runtimeEntityType.AddIndex(
                new[] { applicationId, status, subject, type },
                unique: false);

            return runtimeEntityType;
        }

        /// <summary>
        /// Expects both entity types to have been built by their Create methods: it looks up
        /// ApplicationId here and the "Id" key on the application entity, and uses them to wire the
        /// one-to-many link.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // Restrict stops EF from cascading the deletion of an application to its
            // authorizations, and required false matches the nullable shadow column, so an
            // authorization may have no application.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ApplicationId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                required: false);

            // Dependent-side reference navigation, again resolved on the OpenIddict base class;
            // eagerLoaded false means it is loaded only when a query asks for it.
            declaringEntityType.AddNavigation("Application",
                runtimeForeignKey,
                onDependent: true,
                typeof(IAM.Domain.Domains.IdsApplication),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetProperty("Application", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreAuthorization<long, IAM.Domain.Domains.IdsApplication, IAM.Domain.Domains.IdsToken>).GetField("<Application>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                eagerLoaded: false);

            // Inverse collection on the application entity, typed as ICollection of
            // IdsAuthorization and read from OpenIddict's application base class, so both ends
            // share the single foreign key above.
            principalEntityType.AddNavigation("Authorizations",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<IAM.Domain.Domains.IdsAuthorization>),
                propertyInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IAM.Domain.Domains.IdsAuthorization, IAM.Domain.Domains.IdsToken>).GetProperty("Authorizations", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!,
                fieldInfo: typeof(OpenIddictEntityFrameworkCoreApplication<long, IAM.Domain.Domains.IdsAuthorization, IAM.Domain.Domains.IdsToken>).GetField("<Authorizations>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Null values state explicitly that no function, schema, SQL query or view is mapped, so
        /// the entity resolves to the plain "Authorizations" table in the default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Authorizations");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
