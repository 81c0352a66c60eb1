/*
 * Describes, for EF Core's compiled runtime model, the Quartz simple trigger entity from the
 * AppAny Quartz EF Core package. It sets explicit upper-case column names and types and uses a
 * composite key of scheduler name, trigger name and trigger group. Create must run first to
 * register the entity and its properties. CreateForeignKey1 needs both this entity and the
 * principal QuartzTrigger entity already built, because it looks up their properties and key by
 * name. It then ties the two together with a cascading required foreign key and a navigation on
 * each side. CreateAnnotations sets the QRTZ_SIMPLE_TRIGGERS table mapping.
 */
using System.Collections.Generic;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzSimpleTriggerEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzSimpleTrigger",
                typeof(QuartzSimpleTrigger),
                baseEntityType);

            // PreferField makes EF Core read and write the backing field instead of the property
            // accessors. afterSaveBehavior Throw on each of the three key parts means a saved
            // trigger cannot be renamed or moved to another group through EF Core.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            // The column name and type come from annotations instead of conventions, so the column
            // is SCHED_NAME with the type text given here, not a name derived from the property.
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var triggerName = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("TriggerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            // The trigger name and group columns use the same 200-character varchar type. Together
            // with SCHED_NAME they form the key.
            triggerName.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            triggerName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var triggerGroup = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("TriggerGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            triggerGroup.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // RepeatCount, RepeatInterval and TimesTriggered are saved both on insert and on later
            // updates. Unlike the key columns, they may change on a tracked row. All three are
            // non-nullable longs.
            var repeatCount = runtimeEntityType.AddProperty(
                "RepeatCount",
                typeof(long),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("RepeatCount", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<RepeatCount>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            repeatCount.AddAnnotation("Relational:ColumnName", "REPEAT_COUNT");
            // The column type text, including the width in parentheses, is handed to the database
            // provider unchanged.
            repeatCount.AddAnnotation("Relational:ColumnType", "bigint(7)");

            var repeatInterval = runtimeEntityType.AddProperty(
                "RepeatInterval",
                typeof(long),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("RepeatInterval", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<RepeatInterval>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            repeatInterval.AddAnnotation("Relational:ColumnName", "REPEAT_INTERVAL");
            repeatInterval.AddAnnotation("Relational:ColumnType", "bigint(12)");

            var timesTriggered = runtimeEntityType.AddProperty(
                "TimesTriggered",
                typeof(long),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("TimesTriggered", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<TimesTriggered>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            timesTriggered.AddAnnotation("Relational:ColumnName", "TIMES_TRIGGERED");
            timesTriggered.AddAnnotation("Relational:ColumnType", "bigint(10)");

            // The primary key is the three string columns in this order. The foreign key below
            // lists the same properties in the same order, and the principal key it looks up uses
            // that order too.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, triggerName, triggerGroup });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Links each simple trigger to its QuartzTrigger through the same three columns that form
        /// its own primary key. FindKey returns the principal's key only if one exists over exactly
        /// these properties, so the principal entity type must already have been created with that
        /// key. Cascade delete removes the simple trigger row when its trigger is deleted, and
        /// required keeps the foreign key columns non-null.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SchedulerName"),
                    declaringEntityType.FindProperty("TriggerName"),
                    declaringEntityType.FindProperty("TriggerGroup") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("SchedulerName"),
                    principalEntityType.FindProperty("TriggerName"),
                    principalEntityType.FindProperty("TriggerGroup") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Trigger is the navigation on the dependent side. It lets a loaded simple trigger
            // reach its QuartzTrigger through the backing field.
            var trigger = declaringEntityType.AddNavigation("Trigger",
                runtimeForeignKey,
                onDependent: true,
                typeof(QuartzTrigger),
                propertyInfo: typeof(QuartzSimpleTrigger).GetProperty("Trigger", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimpleTrigger).GetField("<Trigger>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            // SimpleTriggers is the inverse collection on QuartzTrigger. Both navigations share
            // this one foreign key, so EF Core's relationship fix-up updates either side when the
            // other is set.
            var simpleTriggers = principalEntityType.AddNavigation("SimpleTriggers",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<QuartzSimpleTrigger>),
                propertyInfo: typeof(QuartzTrigger).GetProperty("SimpleTriggers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<SimpleTriggers>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // QRTZ_SIMPLE_TRIGGERS is the table name, with no schema, view or SQL query mapping.
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_SIMPLE_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
