/*
 * Builds the Entity Framework Core runtime metadata for QuartzBlobTrigger, the entity mapped to
 * the QRTZ_BLOB_TRIGGERS table. Create registers the entity type on the runtime model. It maps
 * three string key columns and one optional binary column, and sets the composite primary key.
 * CreateForeignKey1 links each row to its parent QuartzTrigger through the same three columns and
 * wires the navigations on both sides. CreateAnnotations adds the table mapping. Create must run
 * for both this type and QuartzTrigger before CreateForeignKey1, because that method looks up
 * properties and a key that Create defines.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzBlobTriggerEntityType
    {
        /// <summary>
        /// Adds the entity type and its properties to the model and returns it, so the caller can
        /// pass it on to CreateForeignKey1 and CreateAnnotations.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzBlobTrigger",
                typeof(QuartzBlobTrigger),
                baseEntityType);

            // Each key property is bound to its public property and to the compiler-generated
            // auto-property backing field. With PreferField, EF reads and writes the field
            // directly. ValueGenerated.Never means the application supplies the value, and
            // PropertySaveBehavior.Throw makes EF throw if the value is changed after the row has
            // been saved.
            var schedulerNameProperty = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzBlobTrigger).GetProperty("SchedulerName", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzBlobTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // The column name and database type are stored as relational annotations, so the CLR
            // name SchedulerName maps to SCHED_NAME with a 120-character varchar.
            schedulerNameProperty.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerNameProperty.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var triggerNameProperty = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(QuartzBlobTrigger).GetProperty("TriggerName", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzBlobTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerNameProperty.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            triggerNameProperty.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var triggerGroupProperty = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzBlobTrigger).GetProperty("TriggerGroup", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzBlobTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerGroupProperty.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroupProperty.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // BlobData is the only column here marked nullable, and it has no afterSaveBehavior.
            // This means it may be empty and may be updated after the row is saved, unlike the key
            // columns.
            var blobDataProperty = runtimeEntityType.AddProperty(
                "BlobData",
                typeof(byte[]),
                propertyInfo: typeof(QuartzBlobTrigger).GetProperty("BlobData", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzBlobTrigger).GetField("<BlobData>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);
            blobDataProperty.AddAnnotation("Relational:ColumnName", "BLOB_DATA");
            blobDataProperty.AddAnnotation("Relational:ColumnType", "blob");

            // The key order is scheduler, trigger name, trigger group. CreateForeignKey1 lists the
            // dependent and principal properties in this same order, so the columns pair up by
            // position.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerNameProperty, triggerNameProperty, triggerGroupProperty });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Needs both entity types already built by their Create methods, because it resolves
        /// properties and the principal key by name.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The principal key is found by the same three property names on QuartzTrigger. The
            // foreign key is required and not unique, so each blob trigger must have a parent
            // trigger, while one trigger may have several blob triggers. Deleting the parent
            // trigger cascades to these rows.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(
                new[]
                {
                    declaringEntityType.FindProperty("SchedulerName"),
                    declaringEntityType.FindProperty("TriggerName"),
                    declaringEntityType.FindProperty("TriggerGroup")
                },
                principalEntityType.FindKey(new[]
                {
                    principalEntityType.FindProperty("SchedulerName"),
                    principalEntityType.FindProperty("TriggerName"),
                    principalEntityType.FindProperty("TriggerGroup")
                }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                unique: false,
                required: true,
                requiredDependent: false);

            // This is the dependent-side reference navigation from a blob trigger to its
            // QuartzTrigger. The true argument marks it as being on the dependent side of the
            // foreign key.
            declaringEntityType.AddNavigation(
                "Trigger",
                runtimeForeignKey,
                true,
                typeof(QuartzTrigger),
                typeof(QuartzBlobTrigger).GetProperty("Trigger", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(QuartzBlobTrigger).GetField("<Trigger>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                PropertyAccessMode.PreferField);

            // This is the inverse collection navigation on QuartzTrigger. It exposes every blob
            // trigger whose three key columns match the trigger's key.
            principalEntityType.AddNavigation(
                "BlobTriggers",
                runtimeForeignKey,
                false,
                typeof(ICollection<QuartzBlobTrigger>),
                typeof(QuartzTrigger).GetProperty("BlobTriggers", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                typeof(QuartzTrigger).GetField("<BlobTriggers>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                PropertyAccessMode.PreferField);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Sets the table name and leaves the view, function, SQL query and schema annotations as
        /// null, so the entity maps only to the QRTZ_BLOB_TRIGGERS table in the default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_BLOB_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
