#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class LanguageEntityType
    {
        /// <summary>
        /// Passing no baseEntityType registers Language without a parent type. The returned entity
        /// type is what CreateAnnotations expects afterwards.
        /// </summary>
        public static Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.Language",
                typeof(global::IAM.Domain.Domains.Language),
                baseEntityType);

            // Language keys on a LanguageId wrapper, stored through LanguageIdConverter. Because
            // afterSaveBehavior is Throw, saving a change to the key of a persisted Language
            // raises an exception instead of rewriting it. The auto-property backing field is
            // located by its compiler-assigned name; GetField returns null if that field is
            // absent.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(global::IAM.Shared.Ids.LanguageId),
                propertyInfo: typeof(global::IAM.Domain.Domains.Language).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.Language).GetField("<Id>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                afterSaveBehavior: Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
                valueConverter: new global::IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.LanguageIdConverter());
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(global::IAM.Domain.Domains.Language).GetProperty("IsActive", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.Language).GetField("<IsActive>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly));
            // A 50-character maximum length is declared for Name. IsActive above has none, being a
            // plain bool.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.Language).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.Language).GetField("<Name>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                maxLength: 50);

            // The key reuses the Id property object returned earlier, so Id must be added before
            // this call.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
        {
            // Leaving schema, view, function and SQL query empty means queries and saves go
            // straight to Ref_Languages with no explicit schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is given here rather than derived from the class name Language.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_Languages");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
