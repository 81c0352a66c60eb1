/*
 * Builds the runtime EF Core metadata for the QuartzSchedulerState entity, which maps to the
 * QRTZ_SCHEDULER_STATE table. Create adds the type to a RuntimeModel and defines two string key
 * columns and two long check-in columns. It then sets the scheduler name plus the instance name as
 * the composite primary key. CreateAnnotations needs the entity type that Create returns and adds
 * the table mapping afterwards. The layout mirrors the paused-trigger-group builder, and both
 * share the same varchar(120) SCHED_NAME key column.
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
    internal class QuartzSchedulerStateEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzSchedulerState",
                typeof(QuartzSchedulerState),
                baseEntityType);

            // This is a key column. Its Throw after-save behavior makes EF raise an error if the
            // scheduler name of a saved row is changed.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzSchedulerState).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSchedulerState).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var instanceName = runtimeEntityType.AddProperty(
                "InstanceName",
                typeof(string),
                propertyInfo: typeof(QuartzSchedulerState).GetProperty("InstanceName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSchedulerState).GetField("<InstanceName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            instanceName.AddAnnotation("Relational:ColumnName", "INSTANCE_NAME");
            instanceName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Unlike the key columns, this property is given no afterSaveBehavior, so it keeps
            // EF's default and can be updated on an existing row.
            var checkInInterval = runtimeEntityType.AddProperty(
                "CheckInInterval",
                typeof(long),
                propertyInfo: typeof(QuartzSchedulerState).GetProperty("CheckInInterval", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSchedulerState).GetField("<CheckInInterval>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            checkInInterval.AddAnnotation("Relational:ColumnName", "CHECKIN_INTERVAL");
            checkInInterval.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // This property is mapped the same way as CheckInInterval. The two check-in columns
            // are the only ones that EF lets change on an existing row.
            var lastCheckInTime = runtimeEntityType.AddProperty(
                "LastCheckInTime",
                typeof(long),
                propertyInfo: typeof(QuartzSchedulerState).GetProperty("LastCheckInTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSchedulerState).GetField("<LastCheckInTime>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            lastCheckInTime.AddAnnotation("Relational:ColumnName", "LAST_CHECKIN_TIME");
            lastCheckInTime.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // The key is the pair of names, so one scheduler name can have several rows, one per
            // instance name, such as (S, node1) and (S, node2).
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, instanceName });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // The null annotations leave the entity with no function, schema, SQL query or view
            // mapping, so it maps only to the table named below.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_SCHEDULER_STATE");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
