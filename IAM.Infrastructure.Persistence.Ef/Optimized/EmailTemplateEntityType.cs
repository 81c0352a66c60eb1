/*
 * Registers the EmailTemplate entity in a prebuilt Entity Framework Core runtime model and maps it
 * to the Noti_EmailTemplates table. Create builds the entity type, its five properties and its
 * primary key, and returns that type. CreateAnnotations must then receive the same type to attach
 * the relational table settings. Each property is read and written through its auto-property
 * backing field. The two string-list properties get a comparer so that snapshot tracking notices
 * edits made inside the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal partial class EmailTemplateEntityType
    {
        /// <summary>
        /// With a null baseEntityType this is a root type with no discriminator. Snapshot tracking
        /// means EF copies the original values on load and compares them at SaveChanges, which is
        /// why the list comparers below matter.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.EmailTemplate",
                typeof(EmailTemplate),
                baseEntityType,
                sharedClrType: false,
                discriminatorProperty: null,
                changeTrackingStrategy: ChangeTrackingStrategy.Snapshot,
                indexerPropertyInfo: null,
                propertyBag: false,
                discriminatorValue: null);

            // The value is never generated, so the caller must set Id before insert. Throw after
            // save makes EF raise an error if a saved Id is changed. The converter maps
            // EmailTemplateId to its column value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(EmailTemplateId),
                typeof(EmailTemplate).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailTemplate).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new EmailTemplateIdConverter());

            // PreferField makes EF write the backing field directly, so no setter logic runs when
            // rows are materialized. The body is capped at 50000 characters and may not be null.
            var emailBody = runtimeEntityType.AddProperty(
                "EmailBody",
                typeof(string),
                typeof(EmailTemplate).GetProperty("EmailBody", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailTemplate).GetField("<EmailBody>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                maxLength: 50000,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save);

            // ListStringConverter stores the whole list as one column value. Without the comparer,
            // the list would be compared by reference, and items added or changed in place would
            // go unsaved.
            var emailBodyArgs = runtimeEntityType.AddProperty(
                "EmailBodyArgs",
                typeof(List<string>),
                typeof(EmailTemplate).GetProperty("EmailBodyArgs", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailTemplate).GetField("<EmailBodyArgs>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new ListStringConverter(),
                valueComparer: CreateListComparer());

            // The subject is capped at 500 characters; unlike Id, it may be updated after save.
            var emailSubject = runtimeEntityType.AddProperty(
                "EmailSubject",
                typeof(string),
                typeof(EmailTemplate).GetProperty("EmailSubject", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailTemplate).GetField("<EmailSubject>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                maxLength: 500,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save);

            var emailSubjectArgs = runtimeEntityType.AddProperty(
                "EmailSubjectArgs",
                typeof(List<string>),
                typeof(EmailTemplate).GetProperty("EmailSubjectArgs", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailTemplate).GetField("<EmailSubjectArgs>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new ListStringConverter(),
                valueComparer: CreateListComparer());

            // Builds a one-column key from Id and marks it primary, so Id alone identifies a
            // tracked EmailTemplate.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Only the table name gets a value; null schema, view, function and SQL query leave the
        /// type mapped to a plain table.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_EmailTemplates");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize runs last so an implementing part of this partial class can override the
            // annotations above; a partial method without a body makes this call do nothing.
            Customize(runtimeEntityType);
        }

        static partial void Customize(RuntimeEntityType runtimeEntityType);

        /// <summary>
        /// Two null lists are equal, and otherwise elements are compared in order, so ["a","b"]
        /// equals a fresh ["a","b"] but not ["b","a"]. The hash folds each element into
        /// HashCode.Combine starting from 0, with null elements counting as 0. The snapshot is a
        /// ToList copy, so later in-place edits do not alter the stored original.
        /// </summary>
        private static ValueComparer<List<string>> CreateListComparer()
        {
            return new ValueComparer<List<string>>(
                (c1, c2) => c1 == null ? c2 == null : c2 != null && c1.SequenceEqual(c2),
                c => c == null ? 0 : c.Aggregate(0, (a, v) => HashCode.Combine(a, v == null ? 0 : v.GetHashCode())),
                c => c == null ? null : c.ToList());
        }
    }
}
