/*
 * Describes the ProjectType entity to EF Core as a prebuilt runtime model entry. Create adds the
 * type to the given RuntimeModel with three properties, Id, IsActive and Name, and makes Id its
 * primary key. CreateAnnotations then adds relational mapping to the entity type that Create
 * returned, naming the table it is stored in.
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
    [EntityFrameworkInternal]
    internal class ProjectTypeEntityType
    {
        /// <summary>
        /// A null baseEntityType, the default, adds ProjectType as a type with no base in the
        /// model.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.ProjectType",
                typeof(ProjectType),
                baseEntityType);

            // ProjectTypeIdConverter maps the ProjectTypeId value to and from its stored form.
            // With Throw, changing Id after the entity is saved raises an error.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(ProjectTypeId),
                propertyInfo: typeof(ProjectType).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ProjectType).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new ProjectTypeIdConverter());

            // PreferField has EF access the auto-property backing field rather than the property
            // itself.
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(ProjectType).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ProjectType).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Name is not nullable and is capped at 50 characters in the model.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(ProjectType).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ProjectType).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                maxLength: 50);

            // A one-part key on Id, which then becomes the primary key.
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
            // The other annotations are null, so only this table name gives ProjectType a storage
            // location.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_ProjectTypes");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
