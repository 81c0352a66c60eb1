/*
 * Registers the EmailGroup entity in an EF Core RuntimeModel with an Id key, an optional
 * Description and a Name. CreateAnnotations then maps it to its table. Create has to run first,
 * because CreateAnnotations takes the entity type it returns and
 * EmailGroupEmailEntityType.CreateForeignKey1 looks up this type's Id property and key by name.
 * Each property is accessed through its auto-property backing field, which is found by reflection.
 */
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class EmailGroupEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.EmailGroup",
                typeof(EmailGroup),
                baseEntityType);

            // Id is stored through EmailGroupIdConverter. It is saved on insert, and changing it
            // after the row has been saved throws.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(EmailGroupId),
                typeof(EmailGroup).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroup).GetField("<Id>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new EmailGroupIdConverter());

            // Description is the only property marked nullable and is limited to 150 characters.
            var description = runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                typeof(EmailGroup).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroup).GetField("<Description>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 150);

            // With no nullable argument passed, Name is non-nullable by default and is limited to
            // 50 characters.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                typeof(EmailGroup).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroup).GetField("<Name>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                maxLength: 50);

            // EmailGroupEmailEntityType.CreateForeignKey1 resolves this single-column key on Id
            // with FindKey.
            var key = runtimeEntityType.AddKey(
                new[] { id });

            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Only TableName has a value. The null annotations mean the type is not mapped to a
            // function, SQL query or view and keeps the default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_EmailGroups");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
