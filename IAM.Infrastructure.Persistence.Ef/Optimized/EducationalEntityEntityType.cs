/*
 * Describes, for EF Core's compiled runtime model, the EducationalEntity reference entity. Create
 * adds the Id, IsActive and Name properties, bound to their backing fields, and makes Id the
 * primary key. Id passes through EducationalEntityIdConverter, so the database column is a Guid.
 * CreateAnnotations then maps the entity to the Ref_EducationalEntities table and must run on the
 * type that Create returned.
 */
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class EducationalEntityEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.EducationalEntity",
                typeof(EducationalEntity),
                baseEntityType);

            // The key has no value generation, so a caller must assign an EducationalEntityId
            // before adding a row. The converter stores it as a Guid, and changing it after save
            // throws.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(EducationalEntityId),
                propertyInfo: typeof(EducationalEntity).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(EducationalEntity).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new EducationalEntityIdConverter());

            // IsActive is a plain non-nullable bool with no converter.
            var isActive = runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(EducationalEntity).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(EducationalEntity).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Name is non-nullable and the column is given a length of 50.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(EducationalEntity).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(EducationalEntity).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50);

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
            // Ref_EducationalEntities is the mapped table. The null view, query and function
            // annotations keep the mapping table-only.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_EducationalEntities");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
