/*
 * Builds the runtime EF Core metadata for the QuartzPausedTriggerGroup entity, which maps to the
 * QRTZ_PAUSED_TRIGGER_GRPS table. Create registers the type on a RuntimeModel, adds its two string
 * properties with their column names and types, and makes those two properties a composite primary
 * key. CreateAnnotations takes the entity type that Create returns and adds the table-level
 * annotations, so it can only run after Create.
 */
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzPausedTriggerGroupEntityType
    {
        /// <summary>
        /// baseEntityType is passed straight through to AddEntityType, so with the default null the
        /// type is registered without a base type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzPausedTriggerGroup",
                typeof(QuartzPausedTriggerGroup),
                baseEntityType);

            // The reflection lookups use DeclaredOnly, so the property and its auto-property
            // backing field must be declared on QuartzPausedTriggerGroup itself.
            // PropertySaveBehavior.Throw makes EF raise an error if this key column is changed
            // once the row has been saved.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzPausedTriggerGroup).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzPausedTriggerGroup).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var triggerGroup = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzPausedTriggerGroup).GetProperty("TriggerGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzPausedTriggerGroup).GetField("<TriggerGroup>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerGroup.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Both columns together form the key. Rows (S1, GroupA) and (S1, GroupB) are distinct,
            // but a second (S1, GroupA) row would clash with the first.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, triggerGroup });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_PAUSED_TRIGGER_GRPS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
