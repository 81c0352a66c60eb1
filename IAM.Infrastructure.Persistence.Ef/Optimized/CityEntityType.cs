/*
 * Registers the City entity in an EF Core RuntimeModel and maps it to the Ref_Cities table: five
 * properties, a primary key on Id, an index on RegionId, and a required link to Region. Create
 * must run first, because CreateForeignKey1 looks up RegionId on the entity type Create returned.
 * CreateForeignKey1 also looks up the Id key on the region entity type it is given.
 * CreateAnnotations then adds the relational table settings to the same entity type. The strongly
 * typed CityId and RegionId values pass through their converters when read from or written to the
 * database.
 */
using System.Collections.Generic;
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
/// Static builder with no state of its own; every method works only on the model and entity types
/// passed in.
/// </summary>
internal class CityEntityType
{
    /// <summary>
    /// Adds City to the model under its full type name and returns the entity type, so later calls
    /// can attach the foreign key and annotations to it. A null baseEntityType leaves City without
    /// a mapped base type.
    /// </summary>
    public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
    {
        var runtimeEntityType = model.AddEntityType(
            "IAM.Domain.Domains.City",
            typeof(City),
            baseEntityType);

        // Id is the key. ValueGenerated.Never means neither EF nor the database supplies it, so it
        // must be set before insert. afterSaveBehavior Throw makes EF raise an error if it changes
        // after the row is saved. CityIdConverter maps the CityId wrapper to the stored value.
        // PreferField reads and writes the auto-property's backing field rather than going through
        // its accessors.
        var id = runtimeEntityType.AddProperty(
            "Id",
            typeof(CityId),
            propertyInfo: typeof(City).GetProperty("Id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<Id>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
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
            valueConverter: new CityIdConverter(),
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // A plain non-nullable bool with no converter, written on both insert and update.
        var isActive = runtimeEntityType.AddProperty(
            "IsActive",
            typeof(bool),
            propertyInfo: typeof(City).GetProperty("IsActive", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<IsActive>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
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

        // Name is NOT NULL, and maxLength 50 sets the size of its column.
        var name = runtimeEntityType.AddProperty(
            "Name",
            typeof(string),
            propertyInfo: typeof(City).GetProperty("Name", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<Name>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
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

        // Same 50-character limit as Name, but nullable, so a city may have no alternate name.
        var nameAlt = runtimeEntityType.AddProperty(
            "NameAlt",
            typeof(string),
            propertyInfo: typeof(City).GetProperty("NameAlt", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<NameAlt>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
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

        // Holds the foreign key value that CreateForeignKey1 points at Region's Id. It is
        // non-nullable to match that required relationship, and RegionIdConverter maps the
        // RegionId wrapper to the stored value.
        var regionId = runtimeEntityType.AddProperty(
            "RegionId",
            typeof(RegionId),
            propertyInfo: typeof(City).GetProperty("RegionId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<RegionId>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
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
            valueConverter: new RegionIdConverter(),
            valueComparer: null,
            keyValueComparer: null,
            providerValueComparer: null);

        // AddKey only registers a key; SetPrimaryKey then makes this single-column key on Id the
        // one EF uses to track City instances.
        var key = runtimeEntityType.AddKey(
            new[] { id });
        runtimeEntityType.SetPrimaryKey(key);

        // Non-unique index on RegionId, the column that the foreign key in CreateForeignKey1 uses.
        var index = runtimeEntityType.AddIndex(
            new[] { regionId });

        return runtimeEntityType;
    }

    /// <summary>
    /// Ties City.RegionId to the principal's Id key and adds a navigation on each end. The
    /// principal entity type must already have an Id key, because FindKey looks it up by that
    /// property. With Cascade, deleting a region also deletes its cities. With required true, every
    /// city must belong to a region.
    /// </summary>
    public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
    {
        var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("RegionId") },
            principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
            principalEntityType,
            deleteBehavior: DeleteBehavior.Cascade,
            required: true);

        // Reference navigation on the dependent City side; with eagerLoaded false, a query fills
        // it only when the region is loaded explicitly.
        var region = declaringEntityType.AddNavigation("Region",
            runtimeForeignKey,
            onDependent: true,
            typeof(Region),
            propertyInfo: typeof(City).GetProperty("Region", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(City).GetField("<Region>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: PropertyAccessMode.PreferField,
            eagerLoaded: false);

        // Inverse collection on Region, typed as ICollection<City> and reached through Region's
        // backing field.
        var cities = principalEntityType.AddNavigation("Cities",
            runtimeForeignKey,
            onDependent: false,
            typeof(ICollection<City>),
            propertyInfo: typeof(Region).GetProperty("Cities", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Region).GetField("<Cities>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: PropertyAccessMode.PreferField,
            eagerLoaded: false);

        return runtimeForeignKey;
    }

    /// <summary>
    /// Maps City to the Ref_Cities table. The null schema keeps the provider's default schema, and
    /// the null view, function and SQL query entries leave the entity mapped only to that table.
    /// </summary>
    public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
    {
        runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
        runtimeEntityType.AddAnnotation("Relational:Schema", null);
        runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
        runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Cities");
        runtimeEntityType.AddAnnotation("Relational:ViewName", null);
        runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
    }
}
