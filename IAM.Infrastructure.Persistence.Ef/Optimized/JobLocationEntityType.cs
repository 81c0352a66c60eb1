#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class JobLocationEntityType
    {
        /// <summary>
        /// A null baseEntityType makes JobLocation a root type with no parent in the model. The Id
        /// property is kept in a local because AddKey below is built from that exact property
        /// object.
        /// </summary>
        public static Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.JobLocation",
                typeof(global::IAM.Domain.Domains.JobLocation),
                baseEntityType);

            // The value converter turns the JobLocationId wrapper into a provider value and back.
            // PropertySaveBehavior.Throw makes Entity Framework Core throw if the key of an
            // already saved entity is changed. The backing field lets it write Id without a
            // property setter.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(global::IAM.Shared.Ids.JobLocationId),
                propertyInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetField("<Id>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                afterSaveBehavior: Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
                valueConverter: new global::IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.JobLocationIdConverter());
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetProperty("IsActive", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetField("<IsActive>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly));
            // Name is the only property given a maximum length, 50 characters.
            runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.JobLocation).GetField("<Name>k__BackingField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly),
                maxLength: 50);

            var key = runtimeEntityType.AddKey(
                new[] { id });
            // AddKey only declares the key; SetPrimaryKey makes it the key used to identify and
            // track instances.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
        {
            // Null schema, view, function and SQL query annotations leave the entity mapped only
            // to the table set below, with no explicit schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Ref_JobLocations");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
