/*
 * Describes the Nationality entity to EF Core as a prebuilt runtime model entry. Create registers
 * the type on the given RuntimeModel, adds its five properties with their backing fields, Id
 * converter, nullability and length limits, then makes Id the single-property primary key and
 * returns the entity type. CreateAnnotations takes that returned entity type and adds its
 * relational mapping, of which only the table name carries a value.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ValueGeneration;
using IAM.Domain.Domains;
using IAM.Shared.Ids;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds no state: both static methods act only on the model objects passed to them.
    /// </summary>
    [EntityFrameworkInternal]
    internal class NationalityEntityType
    {
        /// <summary>
        /// baseEntityType goes straight to AddEntityType; with the default null, Nationality is
        /// added with no base type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.Nationality",
                typeof(Nationality),
                baseEntityType);

            // The property is kept in a variable because the primary key is built from it below.
            // NationalityIdConverter maps the NationalityId value to and from its stored form, and
            // Throw makes EF raise an error if Id is changed on an entity that has already been
            // saved.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(NationalityId),
                propertyInfo: typeof(Nationality).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Nationality).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new NationalityIdConverter());

            // PreferField makes EF read and write the auto-property backing field directly instead
            // of going through the property; if the property is renamed or stops being an
            // auto-property, GetField finds no field, so these lookups must change together with
            // Nationality.
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(Nationality).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Nationality).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            runtimeEntityType.AddProperty(
                "IsNational",
                typeof(bool),
                propertyInfo: typeof(Nationality).GetProperty("IsNational", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Nationality).GetField("<IsNational>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Name is not nullable and is limited to 50 characters in the model metadata.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Nationality).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Nationality).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // Same as Name except for nullable: true, so NameAlt is the only property of this
            // entity that may hold null.
            runtimeEntityType.AddProperty(
                "NameAlt",
                typeof(string),
                propertyInfo: typeof(Nationality).GetProperty("NameAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Nationality).GetField("<NameAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // The key has one part, Id, so Nationality rows are told apart by Id alone.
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
            // Schema, view, function and SQL query stay null, so Nationality maps to this table in
            // the default schema.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Nationalities");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
