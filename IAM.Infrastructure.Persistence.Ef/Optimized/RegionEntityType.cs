/*
 * Describes the Region entity to Entity Framework Core as runtime metadata. Create registers the
 * type, its five mapped properties, a primary key on Id and an index on CountryId in the given
 * RuntimeModel. CreateForeignKey1 then links Region.CountryId to the Country entity's Id key and
 * adds a navigation at each end. It looks those members up by name, so Create must already have
 * run for both Region and Country. CreateAnnotations maps the type to the Ref_Regions table.
 */
using System.Collections.Generic;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System.Reflection;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class RegionEntityType
    {
        /// <summary>
        /// Returns the new entity type so the same object can later be passed to CreateForeignKey1
        /// and CreateAnnotations; baseEntityType becomes the type's base, and null means it has
        /// none.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.Region",
                typeof(Region),
                baseEntityType);

            // Never means the application must assign the RegionId itself, and Throw makes EF Core
            // reject a changed Id once the row is saved. PreferField has EF Core use the
            // auto-property's backing field rather than the property accessors.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(RegionId),
                propertyInfo: typeof(Region).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new RegionIdConverter());

            // CountryId sets no afterSaveBehavior, so unlike Id it may change after saving, which
            // moves the region to another country.
            var countryId = runtimeEntityType.AddProperty(
                "CountryId",
                typeof(CountryId),
                propertyInfo: typeof(Region).GetProperty("CountryId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<CountryId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                valueConverter: new CountryIdConverter());

            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(Region).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Name is required, since nullable defaults to false, and it is capped at 50
            // characters; NameAlt below has the same cap but allows null.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Region).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            runtimeEntityType.AddProperty(
                "NameAlt",
                typeof(string),
                propertyInfo: typeof(Region).GetProperty("NameAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<NameAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 50);

            // AddKey needs the property object returned above, so properties must be added before
            // the key is built and marked primary.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // The index on CountryId supports the foreign key that CreateForeignKey1 attaches to
            // this same property.
            var index = runtimeEntityType.AddIndex(
                new[] { countryId });

            return runtimeEntityType;
        }

        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // Required plus non-unique makes this one-to-many, with every region needing a
            // country; Cascade removes a country's regions when the country is deleted.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("CountryId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true,
                unique: false);

            // Country is the reference navigation on the dependent side; with eagerLoaded false it
            // is filled only when a query asks for it, for example through Include.
            var country = declaringEntityType.AddNavigation("Country",
                runtimeForeignKey,
                onDependent: true,
                typeof(Country),
                propertyInfo: typeof(Region).GetProperty("Country", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Region).GetField("<Country>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                eagerLoaded: false);

            // Regions is the inverse collection on Country and shares runtimeForeignKey with the
            // Country navigation, so both ends describe one relationship.
            var regions = principalEntityType.AddNavigation("Regions",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<Region>),
                propertyInfo: typeof(Country).GetProperty("Regions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Country).GetField("<Regions>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// The null function, SQL query and view annotations leave Region mapped only to a table in
        /// the default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // SQL uses Ref_Regions as the table name, not the entity name Region.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Regions");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
