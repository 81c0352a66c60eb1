/*
 * Describes the Quartz trigger table to Entity Framework Core as runtime model metadata rather
 * than through fluent configuration. Create registers the QuartzTrigger entity: each property with
 * its column name and SQL type, then the composite primary key and the lookup indexes.
 * CreateForeignKey1 then links each trigger to its QuartzJobDetail and adds the navigations on
 * both sides. CreateAnnotations maps the entity to the QRTZ_TRIGGERS table. CreateForeignKey1
 * looks properties up by name, so it works only after Create has run for this type and the job
 * detail type has its matching key.
 */
using System.Collections.Generic;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzTriggerEntityType
    {
        /// <summary>
        /// Returns the entity type so the caller can pass it to CreateForeignKey1 and
        /// CreateAnnotations; baseEntityType is null unless the entity inherits from another mapped
        /// type. Properties are added before the key and indexes because AddKey and AddIndex take
        /// the property objects returned here.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzTrigger",
                typeof(QuartzTrigger),
                baseEntityType);

            // The three properties that set afterSaveBehavior to Throw form the primary key below;
            // once a row is saved, changing any of them makes EF throw instead of issuing an
            // update. None of them pass nullable, so all three are required.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("SchedulerName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // The column name annotations give the upper-case Quartz column names, which differ
            // from the C# property names; queries and migrations use these names.
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            // The 200-character width matches TriggerGroup and the job name and group columns, so
            // names longer than this will not fit the column.
            var triggerName = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("TriggerName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerName.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            triggerName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var triggerGroup = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("TriggerGroup", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            triggerGroup.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // The calendar name may be null, so a trigger can be stored without a calendar.
            var calendarName = runtimeEntityType.AddProperty(
                "CalendarName",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("CalendarName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<CalendarName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            calendarName.AddAnnotation("Relational:ColumnName", "CALENDAR_NAME");
            calendarName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // The description is optional, and its column is the widest text column in the table
            // at 250 characters.
            var description = runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("Description", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<Description>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            description.AddAnnotation("Relational:ColumnName", "DESCRIPTION");
            description.AddAnnotation("Relational:ColumnType", "varchar(250)");

            // Times are held as nullable 64-bit integers; a null EndTime is stored as NULL rather
            // than as a sentinel number.
            var endTime = runtimeEntityType.AddProperty(
                "EndTime",
                typeof(long?),
                propertyInfo: typeof(QuartzTrigger).GetProperty("EndTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<EndTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            endTime.AddAnnotation("Relational:ColumnName", "END_TIME");
            endTime.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // The job data is kept as raw bytes in a blob column; EF does not interpret its
            // contents.
            var jobData = runtimeEntityType.AddProperty(
                "JobData",
                typeof(byte[]),
                propertyInfo: typeof(QuartzTrigger).GetProperty("JobData", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<JobData>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            jobData.AddAnnotation("Relational:ColumnName", "JOB_DATA");
            jobData.AddAnnotation("Relational:ColumnType", "blob");

            // JobGroup and JobName leave out nullable, so they are required. Together with
            // SchedulerName they form the foreign key to the job detail, so every trigger must
            // name an existing job.
            var jobGroup = runtimeEntityType.AddProperty(
                "JobGroup",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("JobGroup", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<JobGroup>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            jobGroup.AddAnnotation("Relational:ColumnName", "JOB_GROUP");
            jobGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var jobName = runtimeEntityType.AddProperty(
                "JobName",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("JobName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<JobName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            jobName.AddAnnotation("Relational:ColumnName", "JOB_NAME");
            jobName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // A nullable short maps to smallint, and null is allowed when no misfire instruction
            // is stored.
            var misfireInstruction = runtimeEntityType.AddProperty(
                "MisfireInstruction",
                typeof(short?),
                propertyInfo: typeof(QuartzTrigger).GetProperty("MisfireInstruction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<MisfireInstruction>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            misfireInstruction.AddAnnotation("Relational:ColumnName", "MISFIRE_INSTR");
            misfireInstruction.AddAnnotation("Relational:ColumnType", "smallint(2)");

            // NextFireTime is indexed on its own and also leads the composite index with
            // TriggerState.
            var nextFireTime = runtimeEntityType.AddProperty(
                "NextFireTime",
                typeof(long?),
                propertyInfo: typeof(QuartzTrigger).GetProperty("NextFireTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<NextFireTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            nextFireTime.AddAnnotation("Relational:ColumnName", "NEXT_FIRE_TIME");
            nextFireTime.AddAnnotation("Relational:ColumnType", "bigint(19)");

            var previousFireTime = runtimeEntityType.AddProperty(
                "PreviousFireTime",
                typeof(long?),
                propertyInfo: typeof(QuartzTrigger).GetProperty("PreviousFireTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<PreviousFireTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            previousFireTime.AddAnnotation("Relational:ColumnName", "PREV_FIRE_TIME");
            previousFireTime.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // Priority is a nullable int, so a trigger with no priority stores NULL rather than
            // zero.
            var priority = runtimeEntityType.AddProperty(
                "Priority",
                typeof(int?),
                propertyInfo: typeof(QuartzTrigger).GetProperty("Priority", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<Priority>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                nullable: true);
            priority.AddAnnotation("Relational:ColumnName", "PRIORITY");
            priority.AddAnnotation("Relational:ColumnType", "integer");

            // Unlike the other times, StartTime is a non-nullable long and is required, so an
            // unset value is saved as 0 rather than NULL.
            var startTime = runtimeEntityType.AddProperty(
                "StartTime",
                typeof(long),
                propertyInfo: typeof(QuartzTrigger).GetProperty("StartTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<StartTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            startTime.AddAnnotation("Relational:ColumnName", "START_TIME");
            startTime.AddAnnotation("Relational:ColumnType", "bigint(19)");

            // The state and type columns are short, at 16 and 8 characters, so any value written
            // to them must fit those widths.
            var triggerState = runtimeEntityType.AddProperty(
                "TriggerState",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("TriggerState", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<TriggerState>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            triggerState.AddAnnotation("Relational:ColumnName", "TRIGGER_STATE");
            triggerState.AddAnnotation("Relational:ColumnType", "varchar(16)");

            var triggerType = runtimeEntityType.AddProperty(
                "TriggerType",
                typeof(string),
                propertyInfo: typeof(QuartzTrigger).GetProperty("TriggerType", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<TriggerType>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            triggerType.AddAnnotation("Relational:ColumnName", "TRIGGER_TYPE");
            triggerType.AddAnnotation("Relational:ColumnType", "varchar(8)");

            // The composite key (SchedulerName, TriggerName, TriggerGroup) means one trigger name
            // can repeat across groups or schedulers, but not within the same pair. Attaching two
            // instances with equal key values to one context fails.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, triggerName, triggerGroup });
            runtimeEntityType.SetPrimaryKey(key);
            // Each named index sets Relational:Name so the database index keeps the given name
            // instead of a name EF would derive.
            var index = runtimeEntityType.AddIndex(
                new[] { nextFireTime });
            index.AddAnnotation("Relational:Name", "IDX_QRTZ_T_NEXT_FIRE_TIME");

            var index0 = runtimeEntityType.AddIndex(
                new[] { triggerState });
            index0.AddAnnotation("Relational:Name", "IDX_QRTZ_T_STATE");

            // With NextFireTime first, this index serves filters on both columns and also range
            // scans on NextFireTime alone.
            var index1 = runtimeEntityType.AddIndex(
                new[] { nextFireTime, triggerState });
            index1.AddAnnotation("Relational:Name", "IDX_QRTZ_T_NFT_ST");

            // Covers exactly the three columns that CreateForeignKey1 uses, so finding all
            // triggers of one job can use an index.
            var index2 = runtimeEntityType.AddIndex(
                new[] { schedulerName, jobName, jobGroup });

            // The returned type is already populated with its properties, key and indexes. Table
            // mapping is added separately by CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Declares the trigger as the dependent side. Its (SchedulerName, JobName, JobGroup) must
        /// match the job detail's key in the same order, because FindKey looks the key up by that
        /// exact property list. With DeleteBehavior.Cascade, deleting a job detail also deletes the
        /// triggers that reference it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SchedulerName"), declaringEntityType.FindProperty("JobName"), declaringEntityType.FindProperty("JobGroup") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("SchedulerName"), principalEntityType.FindProperty("JobName"), principalEntityType.FindProperty("JobGroup") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade);

            // JobDetail on the trigger is the reference navigation on the dependent side; it is
            // read and written through the auto-property backing field found by reflection.
            declaringEntityType.AddNavigation("JobDetail", runtimeForeignKey, onDependent: true, typeof(QuartzJobDetail), typeof(QuartzTrigger).GetProperty("JobDetail", BindingFlags.Instance | BindingFlags.Public |  BindingFlags.DeclaredOnly), typeof(QuartzTrigger).GetField("<JobDetail>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            // Triggers on the job detail is the collection navigation on the principal side, typed
            // as ICollection so EF can add and remove loaded triggers. Both navigations share one
            // foreign key, so EF keeps them in step during fixup.
            principalEntityType.AddNavigation("Triggers", runtimeForeignKey, onDependent: false, typeof(ICollection<QuartzTrigger>), typeof(QuartzJobDetail).GetProperty("Triggers", BindingFlags.Instance | BindingFlags.Public |  BindingFlags.DeclaredOnly), typeof(QuartzJobDetail).GetField("<Triggers>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// The null values state that the entity has no schema, view, SQL query or function
        /// mapping, so it maps only to the named table in the default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
