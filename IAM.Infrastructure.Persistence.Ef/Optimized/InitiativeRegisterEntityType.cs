/*
 * Describes the InitiativeRegister entity to Entity Framework Core as prebuilt runtime metadata in
 * a RuntimeModel. Create adds the entity type with its seven scalar properties, its primary key
 * and three indexes. The three CreateForeignKey methods then link it to FormSubmission,
 * UserIdentity and UserProfile, and CreateAnnotations maps it to the InitiativeRegisters table.
 * The foreign-key methods find properties and keys by name behind null-forgiving operators, so
 * Create must already have run on this type, and each principal type must already hold its Id key,
 * before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds only static methods, keeps no state, and works only on the runtime types passed in.
    /// </summary>
    internal class InitiativeRegisterEntityType
    {
        /// <summary>
        /// Registers the entity under its full CLR name, optionally derived from baseEntityType,
        /// and returns it so the foreign-key and annotation methods can be applied to the same
        /// object.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.InitiativeRegister",
                typeof(IAM.Domain.Domains.InitiativeRegister),
                baseEntityType);

            // Primary-key property, stored through InitiativeRegisterIdConverter. PreferField
            // makes EF read and write the auto-property's backing field rather than its accessors.
            // PropertySaveBehavior.Throw makes EF raise an exception if a tracked entity's Id is
            // changed after it has been saved.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(IAM.Shared.Ids.InitiativeRegisterId),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.InitiativeRegisterIdConverter());

            // Optional link to a FormSubmission. nullable: true lets the column hold NULL, and a
            // separate converter is given for the Nullable wrapper type rather than the plain id
            // converter.
            var formSubmissionId = runtimeEntityType.AddProperty(
                "FormSubmissionId",
                typeof(Nullable<IAM.Shared.Ids.FormSubmissionId>),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("FormSubmissionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<FormSubmissionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueConverter: new IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.FormSubmissionIdNullableConverter());

            // Required id with its own converter. Unlike the other id properties here, it gets no
            // index and no foreign key.
            var initiativePublishId = runtimeEntityType.AddProperty(
                "InitiativePublishId",
                typeof(IAM.Shared.Ids.InitiativePublishId),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("InitiativePublishId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<InitiativePublishId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.InitiativePublishIdConverter());

            // Uses no converter, and no variable is kept because no key, index or foreign key
            // below refers to it.
            runtimeEntityType.AddProperty(
                "RegistrationDate",
                typeof(DateTimeOffset),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("RegistrationDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<RegistrationDate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The only property besides FormSubmissionId that is declared nullable.
            runtimeEntityType.AddProperty(
                "StatusUi",
                typeof(string),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("StatusUi", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<StatusUi>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // A plain string with no converter. It is kept for the index below, and
            // CreateForeignKey2 finds it again by the name "UserId".
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var userProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(IAM.Shared.Ids.UserProfileId),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<UserProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueConverter: new IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters.UserProfileIdConverter());

            // Single-column key on Id. SetPrimaryKey takes the key object that AddKey returns, so
            // the two calls must stay in this order.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Unique, so no two registers can point at the same form submission. This matches the
            // one-to-one foreign key built in CreateForeignKey1.
            var index = runtimeEntityType.AddIndex(
                new[] { formSubmissionId },
                unique: true);

            // Non-unique index on the column used by the required foreign key to UserIdentity.
            var index0 = runtimeEntityType.AddIndex(
                new[] { userId });

            // Non-unique index on the column used by the foreign key to UserProfile, which also
            // backs the UserProfile.InitiativeRegisters collection.
            var index1 = runtimeEntityType.AddIndex(
                new[] { userProfileId });

            return runtimeEntityType;
        }

        /// <summary>
        /// One-to-one link from InitiativeRegister.FormSubmissionId to FormSubmission.Id. Restrict
        /// means deleting a FormSubmission that still has a register is refused, not cascaded.
        /// requiredDependent marks the register as required from the FormSubmission side.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("FormSubmissionId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                unique: true,
                requiredDependent: true);

            // Reference navigation on the dependent side, set through its backing field.
            declaringEntityType.AddNavigation("FormSubmission",
                runtimeForeignKey,
                onDependent: true,
                typeof(IAM.Domain.Domains.FormSubmission),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("FormSubmission", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<FormSubmission>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Inverse navigation on FormSubmission. It is a single reference rather than a
            // collection because the foreign key is unique.
            principalEntityType.AddNavigation("InitiativeRegister",
                runtimeForeignKey,
                onDependent: false,
                typeof(IAM.Domain.Domains.InitiativeRegister),
                propertyInfo: typeof(IAM.Domain.Domains.FormSubmission).GetProperty("InitiativeRegister", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.FormSubmission).GetField("<InitiativeRegister>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Many-to-one link from UserId to UserIdentity.Id. It is required, and Cascade removes a
        /// user's registers when the user is deleted.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Only the dependent side gets a navigation here. UserIdentity is given no inverse
            // navigation back to its registers.
            declaringEntityType.AddNavigation("User",
                runtimeForeignKey,
                onDependent: true,
                typeof(IAM.Domain.Domains.UserIdentity),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("User", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<User>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Many-to-one link from UserProfileId to UserProfile.Id. It is required, and Cascade
        /// removes a profile's registers when the profile is deleted.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(IAM.Domain.Domains.UserProfile),
                propertyInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.InitiativeRegister).GetField("<UserProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Collection navigation on UserProfile, typed as IReadOnlyCollection.
            // PropertyAccessMode.Field makes EF load and change it only through the private
            // _initiativeRegisters field, never through the read-only property.
            principalEntityType.AddNavigation("InitiativeRegisters",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<IAM.Domain.Domains.InitiativeRegister>),
                propertyInfo: typeof(IAM.Domain.Domains.UserProfile).GetProperty("InitiativeRegisters", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(IAM.Domain.Domains.UserProfile).GetField("_initiativeRegisters", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Maps the entity to the InitiativeRegisters table. The null entries for schema, view,
        /// function and SQL query leave those relational mappings unset.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "InitiativeRegisters");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
