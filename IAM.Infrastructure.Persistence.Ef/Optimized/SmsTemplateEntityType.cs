/*
 * Describes the SmsTemplate entity to Entity Framework Core as runtime metadata, in the same two
 * steps as the notification mapping. Create registers the type, its four properties and the Id
 * primary key on a RuntimeModel and returns the entity type. CreateAnnotations then maps that
 * entity to the Noti_SmsTemplates table. Each property is bound by reflection to its auto-property
 * and backing field. The strongly typed Id and the argument list are stored through value
 * converters.
 */
using System.Collections.Generic;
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
    internal class SmsTemplateEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.SmsTemplate",
                typeof(SmsTemplate),
                baseEntityType);

            // PropertySaveBehavior.Throw makes EF throw if Id is modified after the first save.
            // SmsTemplateIdConverter turns the SmsTemplateId into a storable value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(SmsTemplateId),
                propertyInfo: typeof(SmsTemplate).GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsTemplate).GetField("<Id>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new SmsTemplateIdConverter());
            // A non-nullable bool, so every template row stores an explicit active flag.
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(SmsTemplate).GetProperty("IsActive", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsTemplate).GetField("<IsActive>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // Template text may be up to 50000 characters, far above the 50 allowed for a
            // notification's Message.
            runtimeEntityType.AddProperty(
                "SmsMessage",
                typeof(string),
                propertyInfo: typeof(SmsTemplate).GetProperty("SmsMessage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsTemplate).GetField("<SmsMessage>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50000);
            // A List<string> has no column type of its own. ListStringConverter turns the whole
            // list into a single store value and back, so all arguments share one column.
            runtimeEntityType.AddProperty(
                "SmsMessageArgs",
                typeof(List<string>),
                propertyInfo: typeof(SmsTemplate).GetProperty("SmsMessageArgs", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsTemplate).GetField("<SmsMessageArgs>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueConverter: new ListStringConverter());
            // Id alone forms the primary key.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Expects the entity type returned by Create. Only the table name is set, with null
        /// schema, view, SQL query and function, so templates map to a plain table.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_SmsTemplates");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
