/*
 * Describes the join entity that links an IdsContainer to an IdsApplicationRole to Entity
 * Framework Core's runtime model, stored in table ApplicationRoleContainers. Create registers the
 * entity with its two strongly typed id columns, which together form the primary key. The two
 * foreign-key methods then attach it to its principals and wire navigations on both ends, and
 * CreateAnnotations sets the relational mapping. The foreign-key methods look up properties and
 * the principal's Id key by name, so Create must already have run for this entity and for both
 * principals.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;

#pragma warning disable 219, 612, 618

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class IdsApplicationRoleContainerEntityType
    {
        /// <summary>
        /// Adds the entity type to the shared model and returns it so later calls can attach
        /// foreign keys. The composite key on (IdsContainerId, IdsApplicationRoleId) lets each pair
        /// exist once, so linking the same role to the same container twice is a key violation.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.IdsApplicationRoleContainer",
                typeof(IdsApplicationRoleContainer),
                baseEntityType);

            // Key columns use PropertySaveBehavior.Throw after save, so changing either id on an
            // already saved row throws instead of rewriting the key; relinking means removing the
            // row and adding a new one. PreferField lets EF set the auto-property's backing field
            // directly, and the converter maps the IdsContainerId type to a column value.
            var idsContainerId = runtimeEntityType.AddProperty(
                "IdsContainerId",
                typeof(IdsContainerId),
                propertyInfo: typeof(IdsApplicationRoleContainer).GetProperty("IdsContainerId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRoleContainer).GetField("<IdsContainerId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new IdsContainerIdConverter());

            var idsApplicationRoleId = runtimeEntityType.AddProperty(
                "IdsApplicationRoleId",
                typeof(IdsApplicationRoleId),
                propertyInfo: typeof(IdsApplicationRoleContainer).GetProperty("IdsApplicationRoleId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRoleContainer).GetField("<IdsApplicationRoleId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                valueGenerated: ValueGenerated.Never,
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new IdsApplicationRoleIdConverter());

            var key = runtimeEntityType.AddKey(
                new[] { idsContainerId, idsApplicationRoleId });

            runtimeEntityType.SetPrimaryKey(key);

            // The composite key leads with IdsContainerId and cannot serve lookups by role alone,
            // so this index covers queries and cascade deletes that filter by
            // IdsApplicationRoleId.
            var index = runtimeEntityType.AddIndex(
                new[] { idsApplicationRoleId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links IdsApplicationRoleId to the Id key of principalEntityType, which must be the
        /// IdsApplicationRole entity type. Because the key is required and uses Cascade, deleting a
        /// role also deletes every container link that points to it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsApplicationRoleId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true,
                unique: false,
                ownership: false);

            var idsApplicationRolePrincipalToDependent = declaringEntityType.AddNavigation("IdsApplicationRole",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsApplicationRole),
                propertyInfo: typeof(IdsApplicationRoleContainer).GetProperty("IdsApplicationRole", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRoleContainer).GetField("<IdsApplicationRole>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The role exposes its links as IReadOnlyCollection, so PropertyAccessMode.Field makes
            // EF fill and read the private _idsApplicationRoleContainers field rather than going
            // through the read-only property.
            var idsApplicationRoleContainersNav = principalEntityType.AddNavigation("IdsApplicationRoleContainers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IdsApplicationRoleContainer>),
                propertyInfo: typeof(IdsApplicationRole).GetProperty("IdsApplicationRoleContainers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRole).GetField("_idsApplicationRoleContainers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same shape as CreateForeignKey1, but IdsContainerId references IdsContainer's Id, so
        /// deleting a container cascades to its links. With both keys, each link row depends on a
        /// role and a container, and removing either principal removes the row.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("IdsContainerId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true,
                unique: false,
                ownership: false);

            var idsContainerPrincipalToDependent = declaringEntityType.AddNavigation("IdsContainer",
                runtimeForeignKey,
                onDependent: true,
                typeof(IdsContainer),
                propertyInfo: typeof(IdsApplicationRoleContainer).GetProperty("IdsContainer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsApplicationRoleContainer).GetField("<IdsContainer>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // IdsContainer uses the same navigation name and private field name as
            // IdsApplicationRole, so this navigation is bound by reflection on IdsContainer
            // instead.
            var idsApplicationRoleContainersNav = principalEntityType.AddNavigation("IdsApplicationRoleContainers",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IdsApplicationRoleContainer>),
                propertyInfo: typeof(IdsContainer).GetProperty("IdsApplicationRoleContainers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IdsContainer).GetField("_idsApplicationRoleContainers", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Only the table name is set. The null function, SQL query, view and schema entries
            // leave the entity mapped to a plain table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ApplicationRoleContainers");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
