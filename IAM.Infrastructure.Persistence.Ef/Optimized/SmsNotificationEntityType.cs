/*
 * Describes the SmsNotification entity to Entity Framework Core as runtime metadata. Create
 * registers the type on a RuntimeModel, adds its eight properties with their CLR members, lengths,
 * nullability and value converters, and makes Id the primary key. CreateAnnotations then attaches
 * the relational mapping that points the entity at the Noti_SmsNotifications table.
 * CreateAnnotations works on the RuntimeEntityType that Create returns, so Create has to run
 * first.
 */
using System;
using System.Data.Common;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class SmsNotificationEntityType
    {
        /// <summary>
        /// baseEntityType is passed straight to AddEntityType, so a caller can place
        /// SmsNotification under a parent entity type; the default null registers it as a root
        /// type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.SmsNotification",
                typeof(SmsNotification),
                baseEntityType);

            // The returned property is kept so it can become the key below. Both reflection
            // lookups use DeclaredOnly, so a member declared only on a base class is not found and
            // the lookup yields null. The field name follows the C# auto-property backing field
            // pattern. PropertySaveBehavior.Throw makes EF throw if Id is modified after the
            // entity is saved, and SmsNotificationIdConverter maps the strongly typed id to a
            // value the store can hold.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(SmsNotificationId),
                propertyInfo: typeof(SmsNotification).GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<Id>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new SmsNotificationIdConverter());
            // maxLength 50 sets the column size EF uses when creating the schema and sizing
            // parameters, so message text is limited to 50 characters.
            runtimeEntityType.AddProperty(
                "Message",
                typeof(string),
                propertyInfo: typeof(SmsNotification).GetProperty("Message", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<Message>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50);
            // A plain Guid has no converter and no nullable flag, so every notification row must
            // carry a batch id.
            runtimeEntityType.AddProperty(
                "NotificationBatchId",
                typeof(Guid),
                propertyInfo: typeof(SmsNotification).GetProperty("NotificationBatchId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<NotificationBatchId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            runtimeEntityType.AddProperty(
                "PhoneNumber",
                typeof(string),
                propertyInfo: typeof(SmsNotification).GetProperty("PhoneNumber", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<PhoneNumber>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50);
            // Schedule and SentTimeStamp are both nullable, so a NULL column reads back as a
            // DateTimeOffset? with no value.
            runtimeEntityType.AddProperty(
                "Schedule",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(SmsNotification).GetProperty("Schedule", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<Schedule>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            runtimeEntityType.AddProperty(
                "SentTimeStamp",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(SmsNotification).GetProperty("SentTimeStamp", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<SentTimeStamp>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            // Unlike the two properties above, TimeOffset is not nullable, so its column must
            // always hold a value.
            runtimeEntityType.AddProperty(
                "TimeOffset",
                typeof(DateTimeOffset),
                propertyInfo: typeof(SmsNotification).GetProperty("TimeOffset", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<TimeOffset>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // nullable: true, together with a converter declared for Nullable<UserId>, lets a
            // notification be stored without a user.
            runtimeEntityType.AddProperty(
                "UserId",
                typeof(Nullable<UserId>),
                propertyInfo: typeof(SmsNotification).GetProperty("UserId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsNotification).GetField("<UserId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new UserIdNullableConverter());
            // The key contains only the Id property. SetPrimaryKey then makes it the key EF uses
            // to track identity and find rows.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Expects the entity type returned by Create. Only TableName gets a value. Schema, view,
        /// SQL query and function are set to null, so the entity maps to a plain table in the
        /// default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_SmsNotifications");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
