#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class LanguageLevelEntityType
    {
        /// <summary>
        /// Adds LanguageLevel to the model as a root entity type when baseEntityType is null. The
        /// order is fixed: properties first, then the key built from them, then the primary key.
        /// Annotations come from CreateAnnotations on the returned object.
        /// </summary>
        public static Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.LanguageLevel",
                typeof(global::IAM.Domain.Domains.LanguageLevel),
                baseEntityType);

            // The LanguageLevelId key passes through LanguageLevelIdConverter on reads and writes.
            // Setting afterSaveBehavior to Throw forbids modifying it once the row exists. Binding
            // to the backing field lets materialization assign Id even when the property has no
            // setter.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(global::IAM.Shared.Ids.LanguageLevelId),
                propertyInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetField("<Id>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                afterSaveBehavior: Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
                valueConverter: new global::IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.LanguageLevelIdConverter());
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetProperty("IsActive", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetField("<IsActive>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly));
            // Name accepts at most 50 characters in this mapping, the same limit the other
            // reference entities use.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.LanguageLevel).GetField("<Name>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                maxLength: 50);

            // A single-column key on Id; SetPrimaryKey below promotes it to the entity's primary
            // key.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Runs on the entity type returned by Create, after the key exists. It stores only
        /// relational metadata, no properties or keys.
        /// </summary>
        public static void CreateAnnotations(Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
        {
            // Function, schema, SQL query and view annotations are explicitly null, so no
            // alternative mapping source applies.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Rows of LanguageLevel live in the Ref_LanguageLevels table.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_LanguageLevels");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
