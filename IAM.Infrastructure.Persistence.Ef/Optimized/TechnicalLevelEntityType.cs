/*
 * Registers the TechnicalLevel domain entity in an Entity Framework Core runtime model. Create
 * defines the type, its three mapped properties and a primary key on Id. CreateAnnotations
 * afterwards points that type at the Ref_TechnicalLevels table. The two calls must happen in that
 * order, since the annotations are added to the object Create returns. Reflection finds each
 * public property and its compiler-named backing field, and PreferField makes EF use the field for
 * reads and writes.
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
    internal class TechnicalLevelEntityType
    {
        /// <summary>
        /// A null baseEntityType, the default, registers TechnicalLevel without a parent in any
        /// inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.TechnicalLevel",
                typeof(TechnicalLevel),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyBag: false);

            // TechnicalLevelId is stored through TechnicalLevelIdConverter, which maps it to and
            // from the provider column type. Nothing generates the value, so callers must set Id
            // before inserting. Modifying it once saved throws because afterSaveBehavior is Throw.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(TechnicalLevelId),
                propertyInfo: typeof(TechnicalLevel).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(TechnicalLevel).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new TechnicalLevelIdConverter(),
                providerValueComparer: null);

            // A plain bool needs no converter, and it can be updated after save, unlike Id.
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(TechnicalLevel).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(TechnicalLevel).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save);

            // Non-nullable, with at most 50 characters, matching Technical.Name.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(TechnicalLevel).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                fieldInfo: typeof(TechnicalLevel).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField ,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                maxLength: 50);

            // Single-column key over Id; SetPrimaryKey then makes it the key EF uses to identify
            // tracked TechnicalLevel instances.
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
            // Ref_TechnicalLevels is the only mapping target with a value. The function, query,
            // view and schema entries are null, so no view or SQL query is used and the provider's
            // default schema applies.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_TechnicalLevels");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
