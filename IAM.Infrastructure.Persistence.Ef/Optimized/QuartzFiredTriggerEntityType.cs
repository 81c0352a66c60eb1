/*
 * Builds the Entity Framework Core runtime metadata for the QuartzFiredTrigger entity and maps it
 * to the QRTZ_FIRED_TRIGGERS table. Create adds the entity type to a RuntimeModel and defines
 * thirteen properties, each with its column name and column type. It also sets a composite primary
 * key and seven named indexes, then returns the entity type. CreateAnnotations takes that returned
 * instance and adds the table-level relational annotations to it.
 */
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds no state. Both members are static and work only on the RuntimeModel or
    /// RuntimeEntityType passed in.
    /// </summary>
    internal class QuartzFiredTriggerEntityType
    {
        /// <summary>
        /// Registers the entity under the full name of its CLR type. sharedClrType false means
        /// QuartzFiredTrigger maps to this one entity type only. With baseEntityType left null, the
        /// entity has no base type in the model.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzFiredTrigger",
                typeof(QuartzFiredTrigger),
                baseEntityType,
                sharedClrType: false);

            // Each property is bound to its public declared property and to the backing field of
            // that auto-property, so EF can set values straight into the field. afterSaveBehavior
            // Throw makes EF reject changes to this key column once the row has been saved.
            var sCHED_NAME = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            sCHED_NAME.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            // The column type string is passed through as written, so the database schema must
            // match it.
            sCHED_NAME.AddAnnotation("Relational:ColumnType", "varchar(120)");

            // EntryId is the second half of the primary key, so it has the same Throw-after-save
            // rule as SchedulerName.
            var eNTRY_ID = runtimeEntityType.AddProperty(
                "EntryId",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("EntryId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<EntryId>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            eNTRY_ID.AddAnnotation("Relational:ColumnName", "ENTRY_ID");
            eNTRY_ID.AddAnnotation("Relational:ColumnType", "varchar(140)");

            // No nullable or save-behavior arguments are given, so this long is required and keeps
            // the default save behavior.
            var fIRED_TIME = runtimeEntityType.AddProperty(
                "FiredTime",
                typeof(long),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("FiredTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<FiredTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            fIRED_TIME.AddAnnotation("Relational:ColumnName", "FIRED_TIME");
            fIRED_TIME.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // beforeSaveBehavior Save means the value held on the object is written when a new row
            // is inserted.
            var iNSTANCE_NAME = runtimeEntityType.AddProperty(
                "InstanceName",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("InstanceName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<InstanceName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                beforeSaveBehavior: PropertySaveBehavior.Save);
            iNSTANCE_NAME.AddAnnotation("Relational:ColumnName", "INSTANCE_NAME");
            iNSTANCE_NAME.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // The bool is stored as tinyint(1). The provider's mapping turns true and false into 1
            // and 0.
            var iS_NONCONCURRENT = runtimeEntityType.AddProperty(
                "IsNonConcurrent",
                typeof(bool),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("IsNonConcurrent", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<IsNonConcurrent>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                beforeSaveBehavior: PropertySaveBehavior.Save);
            iS_NONCONCURRENT.AddAnnotation("Relational:ColumnName", "IS_NONCONCURRENT");
            iS_NONCONCURRENT.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // nullable true lets a fired-trigger row have no job group. JobName below follows the
            // same rule, so a row can carry trigger data with no job attached.
            var jOB_GROUP = runtimeEntityType.AddProperty(
                "JobGroup",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("JobGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<JobGroup>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            jOB_GROUP.AddAnnotation("Relational:ColumnName", "JOB_GROUP");
            jOB_GROUP.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var jOB_NAME = runtimeEntityType.AddProperty(
                "JobName",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("JobName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<JobName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            jOB_NAME.AddAnnotation("Relational:ColumnName", "JOB_NAME");
            jOB_NAME.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // The int maps to a plain integer column with default save behavior.
            var pRIORITY = runtimeEntityType.AddProperty(
                "Priority",
                typeof(int),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("Priority", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<Priority>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            pRIORITY.AddAnnotation("Relational:ColumnName", "PRIORITY");
            pRIORITY.AddAnnotation("Relational:ColumnType", "integer");

            // The bool? allows a third state, null, next to true and false. The nullable flag
            // matches that, and the column gets its own index further down.
            var rEQUESTS_RECOVERY = runtimeEntityType.AddProperty(
                "RequestsRecovery",
                typeof(bool?),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("RequestsRecovery", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<RequestsRecovery>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            rEQUESTS_RECOVERY.AddAnnotation("Relational:ColumnName", "REQUESTS_RECOVERY");
            rEQUESTS_RECOVERY.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // This is a required long like FiredTime, with the same bigint(19) column type.
            var sCHED_TIME = runtimeEntityType.AddProperty(
                "ScheduledTime",
                typeof(long),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("ScheduledTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<ScheduledTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            sCHED_TIME.AddAnnotation("Relational:ColumnName", "SCHED_TIME");
            sCHED_TIME.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // State is non-nullable and limited to varchar(16), so longer state strings do not fit
            // this column.
            var sTATE = runtimeEntityType.AddProperty(
                "State",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("State", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<State>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                beforeSaveBehavior: PropertySaveBehavior.Save);
            sTATE.AddAnnotation("Relational:ColumnName", "STATE");
            sTATE.AddAnnotation("Relational:ColumnType", "varchar(16)");

            // TriggerGroup and TriggerName are required strings. They are indexed both on their
            // own and together with SchedulerName below.
            var tRIGGER_GROUP = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("TriggerGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                beforeSaveBehavior: PropertySaveBehavior.Save);
            tRIGGER_GROUP.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            tRIGGER_GROUP.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var tRIGGER_NAME = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(QuartzFiredTrigger).GetProperty("TriggerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(QuartzFiredTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                beforeSaveBehavior: PropertySaveBehavior.Save);
            tRIGGER_NAME.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            tRIGGER_NAME.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // The key is SchedulerName plus EntryId, in that order. For example, rows ("A", "1")
            // and ("B", "1") are distinct, but a second ("A", "1") violates the key.
            var key = runtimeEntityType.AddKey(
                new[] { sCHED_NAME, eNTRY_ID });
            runtimeEntityType.SetPrimaryKey(key);

            // AddIndex is called without a unique flag, so none of these indexes enforce
            // uniqueness. The Relational:Name annotation sets the index name used in the database.
            var index = runtimeEntityType.AddIndex(
                new[] { iNSTANCE_NAME });
            index.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_TRIG_INST_NAME");

            var index0 = runtimeEntityType.AddIndex(
                new[] { jOB_GROUP });
            index0.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_JOB_GROUP");

            var index1 = runtimeEntityType.AddIndex(
                new[] { jOB_NAME });
            index1.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_JOB_NAME");

            // Indexes the nullable RequestsRecovery column, so rows where it is null are stored in
            // this index too.
            var index2 = runtimeEntityType.AddIndex(
                new[] { rEQUESTS_RECOVERY });
            index2.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_JOB_REQ_RECOVERY");

            var index3 = runtimeEntityType.AddIndex(
                new[] { tRIGGER_GROUP });
            index3.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_TRIG_GROUP");

            var index4 = runtimeEntityType.AddIndex(
                new[] { tRIGGER_NAME });
            index4.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_TRIG_NAME");

            // Column order sets which lookups this index serves: queries filtering on
            // SchedulerName first, then TriggerName, then TriggerGroup. A filter on TriggerGroup
            // alone cannot use its leading part.
            var index5 = runtimeEntityType.AddIndex(
                new[] { sCHED_NAME, tRIGGER_NAME, tRIGGER_GROUP });
            index5.AddAnnotation("Relational:Name", "IDX_QRTZ_FT_TRIG_NM_GP");

            // Returns the same instance that CreateAnnotations expects as its argument.
            return runtimeEntityType;
        }

        /// <summary>
        /// Adds annotations to the entity type itself, separate from the property and index
        /// annotations set in Create.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null for function name, SQL query, view name and view schema means the entity is
            // mapped only to a table. A null Schema means no schema is set explicitly, so the
            // table name is used without one.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Table name used for every property column and index defined in Create.
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_FIRED_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
