/*
 * Describes the IdsContainer entity to Entity Framework Core as runtime metadata. Create registers
 * the entity in a RuntimeModel along with its seven mapped properties, its primary key and two
 * indexes. Each property is bound to a public property and its auto-property backing field.
 * CreateForeignKey1 and CreateForeignKey2 take the entity type that Create returned and look up
 * its properties by name, so Create has to run first. The principal types also need an existing
 * key on "Id". CreateAnnotations maps the entity to the "Containers" table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    
    internal class IdsContainerEntityType
    {
        /// <summary>
        /// Adds IdsContainer to the model and returns its entity type. The property names
        /// registered here are the strings the foreign key methods later pass to FindProperty, so a
        /// rename must be made in both places.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsContainer",
                typeof(IdsContainer),
                baseEntityType);

            // Id is typed as IdsContainerId in the model and is stored through
            // IdsContainerIdConverter. PropertySaveBehavior.Throw makes EF Core raise an error if
            // a tracked entity's key is changed after it has been saved.
            var iD = runtimeEntityType.AddProperty(
                "Id",
                typeof(IdsContainerId),
                propertyInfo: typeof(IdsContainer).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new IdsContainerIdConverter());

            // ExpireDate is nullable and converted by DateOnlyConverter. DateOnlyComparer is the
            // comparer change tracking uses to decide whether the value was modified.
            var expireDate = runtimeEntityType.AddProperty(
                "ExpireDate",
                typeof(DateOnly?),
                propertyInfo: typeof(IdsContainer).GetProperty("ExpireDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<ExpireDate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());

            // ExpireTime mirrors ExpireDate but for the time part, with its own converter and
            // comparer.
            var expireTime = runtimeEntityType.AddProperty(
                "ExpireTime",
                typeof(TimeOnly?),
                propertyInfo: typeof(IdsContainer).GetProperty("ExpireTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<ExpireTime>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new TimeOnlyConverter(),
                valueComparer: new TimeOnlyComparer());

            // IdsApplicationId is a plain non-nullable long with no converter. It is the dependent
            // column for CreateForeignKey1 and is indexed below.
            var idsApplicationId = runtimeEntityType.AddProperty(
                "IdsApplicationId",
                typeof(long),
                propertyInfo: typeof(IdsContainer).GetProperty("IdsApplicationId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<IdsApplicationId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // No nullable argument is passed, so Name is required. Its maxLength of 50 caps the
            // column size.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(IdsContainer).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50);

            // NameAlt is the optional counterpart of Name, with the same 50-character limit.
            var nameAlt = runtimeEntityType.AddProperty(
                "NameAlt",
                typeof(string),
                propertyInfo: typeof(IdsContainer).GetProperty("NameAlt", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<NameAlt>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);

            // UserId is a required string with no length limit. It is the dependent column for
            // CreateForeignKey2 and is indexed below.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(IdsContainer).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The primary key consists of the single Id property.
            var key = runtimeEntityType.AddKey(
                new[] { iD });
            runtimeEntityType.SetPrimaryKey(key);

            // Non-unique indexes on the two foreign key columns speed up lookups of containers by
            // application or by user.
            var index = runtimeEntityType.AddIndex(
                new[] { idsApplicationId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { userId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links IdsApplicationId to the principal's key on Id. Because the key is required and
        /// cascades, deleting an IdsApplication also deletes its containers.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsApplicationId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Only the dependent-side IdsApplication navigation is added, so no inverse collection
            // is registered on IdsApplication here.
            var idsApplication = declaringEntityType.AddNavigation("IdsApplication",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsApplication),
                propertyInfo: typeof(IdsContainer).GetProperty("IdsApplication", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<IdsApplication>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Works like CreateForeignKey1, with UserId pointing at UserIdentity's Id key. It also
        /// registers the inverse collection on the principal.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var userIdentity = declaringEntityType.AddNavigation("UserIdentity",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserIdentity),
                propertyInfo: typeof(IdsContainer).GetProperty("UserIdentity", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("<UserIdentity>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // Containers is exposed as an IReadOnlyCollection. PropertyAccessMode.Field makes EF
            // Core read and fill the _containers field directly instead of going through that
            // property.
            var containers = principalEntityType.AddNavigation("Containers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IdsContainer>),
                propertyInfo: typeof(UserIdentity).GetProperty("Containers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentity).GetField("_containers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// The only value set is TableName "Containers". Schema, view, function and SQL query are
        /// annotated as null, so the entity maps straight to that table in the default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Containers");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
