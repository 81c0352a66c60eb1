/*
 * Describes the QuartzCronTrigger entity to Entity Framework Core's runtime model. The description
 * covers five string columns, a composite primary key, a required foreign key to the QuartzTrigger
 * entity with navigations in both directions, and the table mapping. Create must run first,
 * because CreateForeignKey1 looks up the properties it registers by name. The principal type must
 * already have a key over the same three property names. CreateAnnotations only attaches
 * table-level metadata and can run at any point after Create.
 */
using System.Collections.Generic;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzCronTriggerEntityType
    {
        /// <summary>
        /// Registers the entity type under its full CLR name and returns it, so the caller can pass
        /// it to the foreign key and annotation steps. If baseEntityType is given, it becomes the
        /// parent in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger",
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger),
                baseEntityType);

            // Both the public property and its auto-property backing field are supplied, so EF can
            // read and write values directly through the field. PropertySaveBehavior.Throw makes
            // EF raise an error if this key column is changed on an entity that has already been
            // saved.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // Column name and type are set as relational annotations, so the CLR property name
            // never reaches SQL; for example, SchedulerName maps to SCHED_NAME as varchar(120).
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var triggerName = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("TriggerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerName.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            triggerName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var triggerGroup = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("TriggerGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerGroup.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Unlike the three key columns, CronExpression has no Throw behaviour, so an existing
            // row's expression may be updated. Because nullable is left at its default of false, a
            // value is still required.
            var cronExpression = runtimeEntityType.AddProperty(
                "CronExpression",
                typeof(string),
                propertyInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("CronExpression", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<CronExpression>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            cronExpression.AddAnnotation("Relational:ColumnName", "CRON_EXPRESSION");
            cronExpression.AddAnnotation("Relational:ColumnType", "varchar(120)");

            // TimeZoneId is the only column here marked nullable, so a row may omit it.
            var timeZoneId = runtimeEntityType.AddProperty(
                "TimeZoneId",
                typeof(string),
                propertyInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("TimeZoneId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<TimeZoneId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            timeZoneId.AddAnnotation("Relational:ColumnName", "TIME_ZONE_ID");
            timeZoneId.AddAnnotation("Relational:ColumnType", "varchar(80)");

            // The key order scheduler name, trigger name, trigger group must match the order used
            // in CreateForeignKey1. There, the principal key is found by the same ordered property
            // list.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, triggerName, triggerGroup });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Links each cron trigger row to exactly one QuartzTrigger row through the shared
        /// three-part key. The foreign key and the key's columns are the same properties, so the
        /// relationship is one-to-one in data even though the principal exposes a collection.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The null-forgiving operators assume both types already have SchedulerName,
            // TriggerName and TriggerGroup, and that the principal has a key over exactly those
            // three in that order. Deletes cascade from the parent trigger, and required: true
            // means a cron trigger cannot exist without one.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SchedulerName")!, declaringEntityType.FindProperty("TriggerName")!, declaringEntityType.FindProperty("TriggerGroup")!, },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("SchedulerName")!, principalEntityType.FindProperty("TriggerName")!, principalEntityType.FindProperty("TriggerGroup")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Dependent-side reference navigation, so a loaded cron trigger can reach its parent
            // QuartzTrigger through the Trigger property.
            var trigger = declaringEntityType.AddNavigation("Trigger",
                runtimeForeignKey,
                onDependent: true,
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzTrigger),
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetProperty("Trigger", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger).GetField("<Trigger>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Principal-side collection navigation on QuartzTrigger over the same foreign key, so
            // changes from either side describe one relationship.
            var cronTriggers = principalEntityType.AddNavigation("CronTriggers",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCronTrigger>),
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzTrigger).GetProperty("CronTriggers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzTrigger).GetField("<CronTriggers>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Maps the entity to a plain table rather than a function, view or raw SQL query.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null values mark the function, view and SQL query mappings as absent. A null schema
            // means the model's default schema is used.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // QRTZ_CRON_TRIGGERS is the table that all five column annotations above belong to.
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_CRON_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
