/*
 * Describes the Technical domain entity to an Entity Framework Core runtime model. Create
 * registers the CLR type with its Id, IsActive and Name properties and a primary key on Id.
 * CreateAnnotations then maps that entity to the Ref_Technicals table. Create must run first,
 * because CreateAnnotations only decorates the RuntimeEntityType that Create returns. Every
 * property uses PreferField access, so EF reads and writes the auto-property backing fields rather
 * than going through the public accessors.
 */
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 162

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class TechnicalEntityType
    {
        /// <summary>
        /// baseEntityType defaults to null, so Technical is registered as a root type unless a
        /// caller passes a parent type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.Technical",
                typeof(Technical),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyBag: false);

            // TechnicalIdConverter turns the TechnicalId value into the column's provider type and
            // back. ValueGenerated.Never means each new Technical must arrive with its own Id.
            // With afterSaveBehavior Throw, changing Id on an already saved row fails on the next
            // save.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(TechnicalId),
                propertyInfo: typeof(Technical).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(Technical).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new TechnicalIdConverter(),
                providerValueComparer: null);

            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(Technical).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(Technical).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save);

            // Name is required and limited to 50 characters. Unlike Id, both IsActive and Name may
            // change after the row is saved.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Technical).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(Technical).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                maxLength: 50);

            // The key covers only the Id property captured above.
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
            // Only the table name carries a value. The function, SQL query and view annotations
            // are null, so the entity maps to the table alone, and the null schema leaves the
            // provider's default in effect.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Technicals");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
