/*
 * Describes how SmsGroupMobile is stored in the runtime model; each row pairs an SmsGroup with one
 * mobile string. Create adds both properties, a composite primary key and a unique index over the
 * same two columns. CreateForeignKey1 then ties SmsGroupId to SmsGroup's Id key and gives SmsGroup
 * its SmsGroupMobiles collection. It resolves properties and the principal key by name, so both
 * entity types must already be created when it runs. CreateAnnotations maps the type to the
 * Noti_SmsGroupMobiles table.
 */
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class SmsGroupMobileEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.SmsGroupMobile",
                typeof(SmsGroupMobile),
                baseEntityType);

            // Both key parts are saved on insert and throw if changed after saving, so a stored
            // row's group and mobile are fixed.
            var smsGroupId = runtimeEntityType.AddProperty(
                "SmsGroupId",
                typeof(SmsGroupId),
                propertyInfo: typeof(SmsGroupMobile).GetProperty("SmsGroupId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroupMobile).GetField("<SmsGroupId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new SmsGroupIdConverter());

            // Mobile gets no length limit and, lacking a nullable argument, is required.
            var mobile = runtimeEntityType.AddProperty(
                "Mobile",
                typeof(string),
                propertyInfo: typeof(SmsGroupMobile).GetProperty("Mobile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroupMobile).GetField("<Mobile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw);

            // With the composite key, a mobile is unique per group but may repeat across groups.
            // For example, (group A, "x") and (group B, "x") may both exist, but a second (group
            // A, "x") conflicts.
            var key = runtimeEntityType.AddKey(
                new[] { smsGroupId, mobile });
            runtimeEntityType.SetPrimaryKey(key);

            // This unique index covers the same two columns, in the same order, as the primary
            // key.
            var index = runtimeEntityType.AddIndex(
                new[] { smsGroupId, mobile },
                unique: true);

            return runtimeEntityType;
        }

        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // FindKey returns null unless SmsGroup already has a key on Id, so
            // SmsGroupEntityType.Create must run first. Cascade means deleting an SmsGroup also
            // deletes its mobile rows.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SmsGroupId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade);

            // The navigation lives only on the principal (onDependent false); SmsGroupMobile gets
            // no reference back. Field access makes EF fill _smsGroupMobiles directly instead of
            // going through the read-only collection property.
            principalEntityType.AddNavigation("SmsGroupMobiles",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<SmsGroupMobile>),
                propertyInfo: typeof(SmsGroup).GetProperty("SmsGroupMobiles", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(SmsGroup).GetField("_smsGroupMobiles", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Only the table name is set, with no schema, view, function or SQL query mapping.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Noti_SmsGroupMobiles");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
