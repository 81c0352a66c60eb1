/*
 * Describes how the QuartzLock class maps to the QRTZ_LOCKS table in the same prebuilt EF Core
 * runtime model. Create adds the entity type and its two string columns, both of which form the
 * primary key. CreateAnnotations then sets the table name on the entity type that Create returned.
 */
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzLockEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzLock",
                typeof(QuartzLock),
                baseEntityType);

            // Both properties here are key columns. They are required and use
            // PropertySaveBehavior.Throw, so changing either one after a save throws. Their values
            // are accessed through the auto-property backing fields.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzLock).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzLock).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var lockName = runtimeEntityType.AddProperty(
                "LockName",
                typeof(string),
                propertyInfo: typeof(QuartzLock).GetProperty("LockName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzLock).GetField("<LockName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            lockName.AddAnnotation("Relational:ColumnName", "LOCK_NAME");
            lockName.AddAnnotation("Relational:ColumnType", "varchar(40)");

            // Rows are identified by the pair of scheduler name and lock name. For example, one
            // scheduler can hold a row for each distinct lock name, and two schedulers can each
            // hold a row with the same lock name. No index besides the key is declared.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, lockName });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Only TableName gets a value. Function, SQL query, view and schema are left null, so the
        /// entity maps to a plain table without a schema name.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_LOCKS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
