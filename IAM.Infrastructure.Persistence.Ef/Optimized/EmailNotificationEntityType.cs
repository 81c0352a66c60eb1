/*
 * Describes how EF Core stores the EmailNotification entity: which type it is, how each property
 * reaches its backing field, what its primary key is and which table it maps to. Create registers
 * the entity type and its properties on the RuntimeModel and returns it. CreateAnnotations then
 * adds relational settings to that same returned instance, so it needs the result of Create. The
 * two methods share no state other than the model and entity type passed between them.
 */
using System;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Static helper with no fields; everything it builds lives on the RuntimeModel passed in.
    /// </summary>
    internal class EmailNotificationEntityType
    {
        /// <summary>
        /// Registers EmailNotification under its full type name, inheriting from baseEntityType
        /// when one is given. It returns the entity so the caller can pass it to CreateAnnotations.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.EmailNotification",
                typeof(EmailNotification),
                baseEntityType);

            // PreferField makes EF read and write the auto-property backing field directly,
            // bypassing the Id setter. ValueGenerated.Never means the code must assign Id before
            // insert. Throw makes SaveChanges fail if Id is changed after the row is saved. The
            // converter turns the EmailNotificationId wrapper into a storable column value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(EmailNotificationId),
                typeof(EmailNotification).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new EmailNotificationIdConverter());

            // Required column capped at 50 characters; relational providers use this as the column
            // length.
            runtimeEntityType.AddProperty(
                "Email",
                typeof(string),
                typeof(EmailNotification).GetProperty("Email", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<Email>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                maxLength: 50);

            // Required column with no maxLength, so no length limit is set here, unlike Email.
            runtimeEntityType.AddProperty(
                "EmailBody",
                typeof(string),
                typeof(EmailNotification).GetProperty("EmailBody", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<EmailBody>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            runtimeEntityType.AddProperty(
                "EmailSubject",
                typeof(string),
                typeof(EmailNotification).GetProperty("EmailSubject", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<EmailSubject>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            // Stored as a plain Guid column; this method declares no foreign key or navigation for
            // it.
            runtimeEntityType.AddProperty(
                "NotificationBatchId",
                typeof(Guid),
                typeof(EmailNotification).GetProperty("NotificationBatchId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<NotificationBatchId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            // Nullable, so an unset schedule is stored as NULL rather than as a default date.
            runtimeEntityType.AddProperty(
                "Schedule",
                typeof(DateTimeOffset?),
                typeof(EmailNotification).GetProperty("Schedule", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<Schedule>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            // Also nullable, so a row can exist with this value still NULL.
            runtimeEntityType.AddProperty(
                "SentTimeStamp",
                typeof(DateTimeOffset?),
                typeof(EmailNotification).GetProperty("SentTimeStamp", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<SentTimeStamp>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            // Unlike Schedule and SentTimeStamp, this DateTimeOffset is required and cannot be
            // NULL.
            runtimeEntityType.AddProperty(
                "TimeOffset",
                typeof(DateTimeOffset),
                typeof(EmailNotification).GetProperty("TimeOffset", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<TimeOffset>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save);

            // Nullable strongly typed id stored through UserIdNullableConverter, so a null UserId
            // round-trips as NULL. afterSaveBehavior Save lets this value change after insert,
            // unlike Id.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(UserId?),
                typeof(EmailNotification).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailNotification).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new UserIdNullableConverter());

            // The key holds only the Id property, so each row is identified by its
            // EmailNotificationId alone. The Id property must already exist before this call.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Sets relational metadata on an entity type that Create has already built; it adds no
        /// properties or keys.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null annotation here means the entity is not mapped to a function, SQL query or
            // view. A null schema leaves the provider's default schema in use.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Rows for this entity are read from and written to the table Noti_EmailNotifications.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_EmailNotifications");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
