/*
 * Registers the EmailGroupEmail entity in an EF Core RuntimeModel. Create adds its two properties
 * and makes them together the primary key. CreateForeignKey1 links the entity to EmailGroup and
 * adds that type's collection navigation. CreateAnnotations maps the entity to its table.
 * CreateForeignKey1 finds properties and keys by name, so Create must already have run for both
 * this type and EmailGroup, or FindProperty and FindKey return null. Each property is read and
 * written through its auto-property backing field, which is found by reflection.
 */
using System.Collections.Generic;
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
    internal class EmailGroupEmailEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.EmailGroupEmail",
                typeof(EmailGroupEmail),
                baseEntityType);

            // EmailGroupId is stored through EmailGroupIdConverter. Because it is part of the key,
            // afterSaveBehavior Throw makes a change to it throw once the row has been saved.
            var emailGroupId = runtimeEntityType.AddProperty(
                "EmailGroupId",
                typeof(EmailGroupId),
                typeof(EmailGroupEmail).GetProperty("EmailGroupId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroupEmail).GetField("<EmailGroupId>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new EmailGroupIdConverter(),
                keyValueComparer: null);

            var email = runtimeEntityType.AddProperty(
                "Email",
                typeof(string),
                typeof(EmailGroupEmail).GetProperty("Email", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroupEmail).GetField("<Email>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // The key is composite, so each group can hold an address only once. The same Email
            // string can still appear under different groups.
            var key = runtimeEntityType.AddKey(
                new[] { emailGroupId, email });

            runtimeEntityType.SetPrimaryKey(key);


            // This unique index covers the same two columns as the primary key, in the same order.
            runtimeEntityType.AddIndex(
                new[] { emailGroupId, email },
                unique: true);


            return runtimeEntityType;
        }

        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The dependent's EmailGroupId points at EmailGroup's Id key. Required means every row
            // needs a group, and Cascade deletes a group's emails along with the group.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("EmailGroupId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Adds EmailGroup.EmailGroupEmails as the principal-side collection. Field access
            // makes EF read and fill the private _emailGroupEmails field instead of the read-only
            // collection property. With eagerLoaded false, the collection stays unloaded unless a
            // query includes it.
            var emailGroupEmails = principalEntityType.AddNavigation("EmailGroupEmails",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<EmailGroupEmail>),
                typeof(EmailGroup).GetProperty("EmailGroupEmails", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(EmailGroup).GetField("_emailGroupEmails", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Of these annotations, only TableName has a value. The null ones mean the type is not
            // mapped to a function, SQL query or view and keeps the default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_EmailGroupEmails");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
