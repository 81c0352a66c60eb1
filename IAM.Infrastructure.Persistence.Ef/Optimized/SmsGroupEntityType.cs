/*
 * Describes how the SmsGroup entity is stored, for an Entity Framework Core runtime model. Create
 * adds the entity type with its three mapped properties and its primary key. CreateAnnotations
 * then maps that same RuntimeEntityType to the Noti_SmsGroups table, so Create must run first to
 * produce the instance it annotates.
 */
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class SmsGroupEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.SmsGroup",
                typeof(SmsGroup),
                baseEntityType);

            // PreferField makes EF read and write the auto-property backing field rather than the
            // property. Throw as the after-save behavior makes any change to Id on an already
            // saved row raise an error. SmsGroupIdConverter turns the SmsGroupId type into a value
            // the database can store.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(SmsGroupId),
                propertyInfo: typeof(SmsGroup).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroup).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new SmsGroupIdConverter());

            // Description may be null and holds at most 150 characters.
            runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                propertyInfo: typeof(SmsGroup).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroup).GetField("<Description>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 150);

            // No nullable argument is passed, so Name keeps AddProperty's non-nullable default and
            // is required, with at most 50 characters.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(SmsGroup).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroup).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // The key is built from Id alone. SmsGroupMobileEntityType.CreateForeignKey1 later
            // finds this key by the Id property, so it must exist before that call.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Only the table name is set. The schema, view, function and SQL query entries are
            // null, so the type maps to a plain table with no explicit schema.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_SmsGroups");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
