/*
 * Registers the Country entity in an EF Core RuntimeModel and maps it to the Ref_Countries table,
 * with five properties and a primary key on Id. Create adds the entity type and its properties and
 * returns it. CreateAnnotations then applies the table mapping to that same entity type. This
 * builder defines no foreign key, navigation or index of its own. The strongly typed CountryId
 * passes through a converter on its way to and from the database.
 */
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized;

/// <summary>
/// Static builder with no state; it works only on the model and entity type passed to it.
/// </summary>
internal class CountryEntityType
{
    /// <summary>
    /// Adds Country under its full type name and returns the entity type for CreateAnnotations. A
    /// null baseEntityType leaves it without a mapped base type.
    /// </summary>
    public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
    {
        var runtimeEntityType = model.AddEntityType(
            "IAM.Domain.Domains.Country",
            typeof(Country),
            baseEntityType);

        // ValueGenerated.Never means nothing supplies Id, so the caller must set it before insert.
        // Throw makes EF raise an error if Id changes after saving. CountryIdConverter maps the
        // CountryId wrapper to the stored value. PreferField goes straight to the auto-property's
        // backing field rather than through its accessors.
        var id = runtimeEntityType.AddProperty(
            "Id",
            typeof(CountryId),
            propertyInfo: typeof(Country).GetProperty("Id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Country).GetField("<Id>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            afterSaveBehavior: PropertySaveBehavior.Throw,
            valueGenerated: ValueGenerated.Never,
            maxLength: null,
            beforeSaveBehavior: PropertySaveBehavior.Save,
            unicode: null,
            precision: null,
            scale: null,
            providerPropertyType: null,
            valueGeneratorFactory: null,
            propertyAccessMode: PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueConverter: new CountryIdConverter(),
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // A non-nullable bool with no converter, written on both insert and update.
        var isActive = runtimeEntityType.AddProperty(
            "IsActive",
            typeof(bool),
            propertyInfo: typeof(Country).GetProperty("IsActive", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Country).GetField("<IsActive>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            afterSaveBehavior: PropertySaveBehavior.Save,
            valueGenerated: ValueGenerated.Never,
            maxLength: null,
            beforeSaveBehavior: PropertySaveBehavior.Save,
            unicode: null,
            precision: null,
            scale: null,
            providerPropertyType: null,
            valueGeneratorFactory: null,
            propertyAccessMode: PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueConverter: null,
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // Set up exactly like IsActive: required, no converter, saved on insert and update.
        var isNational = runtimeEntityType.AddProperty(
            "IsNational",
            typeof(bool),
            propertyInfo: typeof(Country).GetProperty("IsNational", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Country).GetField("<IsNational>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            afterSaveBehavior: PropertySaveBehavior.Save,
            valueGenerated: ValueGenerated.Never,
            maxLength: null,
            beforeSaveBehavior: PropertySaveBehavior.Save,
            unicode: null,
            precision: null,
            scale: null,
            providerPropertyType: null,
            valueGeneratorFactory: null,
            propertyAccessMode: PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueConverter: null,
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // Name is NOT NULL, with its column capped at 50 characters.
        var name = runtimeEntityType.AddProperty(
            "Name",
            typeof(string),
            propertyInfo: typeof(Country).GetProperty("Name", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Country).GetField("<Name>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            afterSaveBehavior: PropertySaveBehavior.Save,
            valueGenerated: ValueGenerated.Never,
            maxLength: 50,
            beforeSaveBehavior: PropertySaveBehavior.Save,
            unicode: null,
            precision: null,
            scale: null,
            providerPropertyType: null,
            valueGeneratorFactory: null,
            propertyAccessMode: PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueConverter: null,
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // Same 50-character cap as Name, but nullable, so a country may have no alternate name.
        var nameAlt = runtimeEntityType.AddProperty(
            "NameAlt",
            typeof(string),
            propertyInfo: typeof(Country).GetProperty("NameAlt", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Country).GetField("<NameAlt>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            afterSaveBehavior: PropertySaveBehavior.Save,
            valueGenerated: ValueGenerated.Never,
            maxLength: 50,
            beforeSaveBehavior: PropertySaveBehavior.Save,
            unicode: null,
            precision: null,
            scale: null,
            providerPropertyType: null,
            valueGeneratorFactory: null,
            propertyAccessMode: PropertyAccessMode.PreferField,
            nullable: true,
            concurrencyToken: false,
            valueConverter: null,
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // AddKey alone only registers a key; promoting it to primary lets EF track Country
        // instances by Id.
        var key = runtimeEntityType.AddKey(
            new[] { id });
        runtimeEntityType.SetPrimaryKey(key);

        return runtimeEntityType;
    }

    /// <summary>
    /// Maps Country to the Ref_Countries table. The null schema, view, function and SQL query
    /// entries leave it as a plain table in the provider's default schema.
    /// </summary>
    public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
    {
        runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
        runtimeEntityType.AddAnnotation("Relational:Schema", null);
        runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
        runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Countries");
        runtimeEntityType.AddAnnotation("Relational:ViewName", null);
        runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
    }
}
