/*
 * Describes how the QuartzJobDetail class maps to the QRTZ_JOB_DETAILS table, as a prebuilt Entity
 * Framework Core runtime model entry, so the model does not have to be built by scanning types at
 * startup. Create registers the entity type on the given RuntimeModel, then adds each property
 * with its column name and column type, then a three-column primary key and an index.
 * CreateAnnotations takes the entity type that Create returned and sets its table mapping. Create
 * must therefore run first for each model.
 */
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzJobDetailEntityType
    {
        /// <summary>
        /// Returns the entity type after adding it to the model, so the caller can pass it to
        /// CreateAnnotations. A null baseEntityType leaves the type with no base entity in the
        /// model.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzJobDetail",
                typeof(QuartzJobDetail),
                baseEntityType);

            // PropertySaveBehavior.Throw makes EF throw if this key column's value is changed
            // after the entity has been saved. The fieldInfo lookup targets the compiler-generated
            // backing field of the auto-property, so EF can read and write the value without the
            // property setter. With DeclaredOnly, a member that is only inherited is not found and
            // the lookup yields null.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // These annotations override the names and types EF would derive by convention, so the
            // property maps to the exact SCHED_NAME column and its width.
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var jobName = runtimeEntityType.AddProperty(
                "JobName",
                typeof(string),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("JobName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<JobName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            jobName.AddAnnotation("Relational:ColumnName", "JOB_NAME");
            jobName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            var jobGroup = runtimeEntityType.AddProperty(
                "JobGroup",
                typeof(string),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("JobGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<JobGroup>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw);
            jobGroup.AddAnnotation("Relational:ColumnName", "JOB_GROUP");
            jobGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Description and JobData are the only properties here passed nullable: true. Every
            // other property is added as required, so saving null in one of them is rejected.
            var description = runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<Description>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            description.AddAnnotation("Relational:ColumnName", "DESCRIPTION");
            description.AddAnnotation("Relational:ColumnType", "varchar(250)");

            // The three boolean flags below use the same pattern: each CLR bool is mapped to a
            // column declared as tinyint(1).
            var isDurable = runtimeEntityType.AddProperty(
                "IsDurable",
                typeof(bool),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("IsDurable", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<IsDurable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            isDurable.AddAnnotation("Relational:ColumnName", "IS_DURABLE");
            isDurable.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            var isNonConcurrent = runtimeEntityType.AddProperty(
                "IsNonConcurrent",
                typeof(bool),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("IsNonConcurrent", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<IsNonConcurrent>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            isNonConcurrent.AddAnnotation("Relational:ColumnName", "IS_NONCONCURRENT");
            isNonConcurrent.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            var isUpdateData = runtimeEntityType.AddProperty(
                "IsUpdateData",
                typeof(bool),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("IsUpdateData", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<IsUpdateData>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            isUpdateData.AddAnnotation("Relational:ColumnName", "IS_UPDATE_DATA");
            isUpdateData.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // JobClassName is a string without the nullable flag, so unlike Description it must
            // have a value when saved.
            var jobClassName = runtimeEntityType.AddProperty(
                "JobClassName",
                typeof(string),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("JobClassName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<JobClassName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            jobClassName.AddAnnotation("Relational:ColumnName", "JOB_CLASS_NAME");
            jobClassName.AddAnnotation("Relational:ColumnType", "varchar(250)");

            // Job data is held as a raw byte array in a blob column and may be null. No converter
            // is attached, so EF stores the bytes exactly as the entity holds them.
            var jobData = runtimeEntityType.AddProperty(
                "JobData",
                typeof(byte[]),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("JobData", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<JobData>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            jobData.AddAnnotation("Relational:ColumnName", "JOB_DATA");
            jobData.AddAnnotation("Relational:ColumnType", "blob");

            var requestsRecovery = runtimeEntityType.AddProperty(
                "RequestsRecovery",
                typeof(bool),
                propertyInfo: typeof(QuartzJobDetail).GetProperty("RequestsRecovery", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzJobDetail).GetField("<RequestsRecovery>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            requestsRecovery.AddAnnotation("Relational:ColumnName", "REQUESTS_RECOVERY");
            requestsRecovery.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // The key is composite and its order is SchedulerName, JobName, JobGroup. For example,
            // a job named "cleanup" in group "A" and another named "cleanup" in group "B" under
            // the same scheduler are two separate rows. The same name and group under two
            // schedulers are also separate rows.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, jobName, jobGroup });
            runtimeEntityType.SetPrimaryKey(key);

            // This is a non-unique index on RequestsRecovery alone, and the annotation fixes its
            // database name.
            var index = runtimeEntityType.AddIndex(
                new[] { requestsRecovery });
            index.AddAnnotation("Relational:Name", "IDX_QRTZ_J_REQ_RECOVERY");

            return runtimeEntityType;
        }

        /// <summary>
        /// Sets the table mapping on the entity type built by Create. TableName is the only
        /// annotation given a value. Function, SQL query, view and both schema entries are null, so
        /// the entity maps to a plain table and no schema name is set on it.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_JOB_DETAILS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
