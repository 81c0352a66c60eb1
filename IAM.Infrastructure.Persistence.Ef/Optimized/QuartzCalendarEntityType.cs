/*
 * Builds the Entity Framework Core runtime metadata for QuartzCalendar, the entity mapped to the
 * QRTZ_CALENDARS table. Create maps the scheduler name and calendar name as a composite primary
 * key and maps the calendar data as a binary column. CreateAnnotations adds the table mapping and
 * leaves the view, function and query mappings empty. No foreign key is defined here, so calendars
 * are not linked to other entities in this model.
 */
using System.Collections.Immutable;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class QuartzCalendarEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzCalendar",
                typeof(QuartzCalendar),
                baseEntityType);

            // Both key strings use the auto-property backing fields, are supplied by the
            // application, and make EF throw if they are changed after the row is saved.
            var schedulerNameProperty = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzCalendar).GetProperty("SchedulerName", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzCalendar).GetField("<SchedulerName>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            schedulerNameProperty.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            schedulerNameProperty.AddAnnotation("Relational:ColumnType", "varchar(120)");

            var calendarNameProperty = runtimeEntityType.AddProperty(
                "CalendarName",
                typeof(string),
                propertyInfo: typeof(QuartzCalendar).GetProperty("CalendarName", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzCalendar).GetField("<CalendarName>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            calendarNameProperty.AddAnnotation("Relational:ColumnName", "CALENDAR_NAME");
            calendarNameProperty.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Unlike BlobData on blob triggers, Calendar is not marked nullable, so the blob
            // column is required. It has no afterSaveBehavior, so its content can still be updated
            // after the row is saved.
            var calendarProperty = runtimeEntityType.AddProperty(
                "Calendar",
                typeof(byte[]),
                propertyInfo: typeof(QuartzCalendar).GetProperty("Calendar", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public),
                fieldInfo: typeof(QuartzCalendar).GetField("<Calendar>k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never);
            calendarProperty.AddAnnotation("Relational:ColumnName", "CALENDAR");
            calendarProperty.AddAnnotation("Relational:ColumnType", "blob");

            // The composite key orders scheduler name before calendar name. Two rows with the same
            // pair of values cannot exist.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerNameProperty, calendarNameProperty });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Only the table name is given a value. A null schema places the table in the default
        /// schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_CALENDARS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
