/*
 * Registers the FormSubmission entity in a prebuilt Entity Framework Core runtime model, mapped to
 * the FormSubmissions table. Create adds the type, its four properties and an Id primary key, then
 * returns the type. CreateAnnotations then receives that type to attach relational settings before
 * the Customize hook runs. Each property goes through its auto-property backing field and a
 * converter that turns the domain type into a column value.
 */
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal partial class FormSubmissionEntityType
    {
        /// <summary>
        /// A null baseEntityType makes this a root type without a discriminator. Snapshot tracking
        /// compares values copied at load time against the current values when saving.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.FormSubmission",
                typeof(FormSubmission),
                baseEntityType,
                sharedClrType: false,
                discriminatorProperty: null,
                changeTrackingStrategy: ChangeTrackingStrategy.Snapshot,
                indexerPropertyInfo: null,
                propertyBag: false,
                discriminatorValue: null);

            // The caller must assign Id, because it is never generated. Changing it after the
            // entity has been saved makes EF throw. FormSubmissionIdConverter maps it to its
            // column value.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(FormSubmissionId),
                typeof(FormSubmission).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(FormSubmission).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new FormSubmissionIdConverter());

            // The whole list of answers goes into one column through QuestionAnswersListConverter.
            // That column is declared non-nullable.
            var fill = runtimeEntityType.AddProperty(
                "Fill",
                typeof(List<QuestionAnswer>),
                typeof(FormSubmission).GetProperty("Fill", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(FormSubmission).GetField("<Fill>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new QuestionAnswersListConverter());

            // Mapped as a plain column through its own converter. Unlike Id, it may be reassigned
            // after save.
            var formTemplateId = runtimeEntityType.AddProperty(
                "FormTemplateId",
                typeof(FormTemplateId),
                typeof(FormSubmission).GetProperty("FormTemplateId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(FormSubmission).GetField("<FormTemplateId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new FormTemplateIdConverter());

            // Follows the same pattern as FormTemplateId, with InitiativeRegisterIdConverter
            // handling the conversion.
            var initiativeRegisterId = runtimeEntityType.AddProperty(
                "InitiativeRegisterId",
                typeof(InitiativeRegisterId),
                typeof(FormSubmission).GetProperty("InitiativeRegisterId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                typeof(FormSubmission).GetField("<InitiativeRegisterId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                valueConverter: new InitiativeRegisterIdConverter());

            // The primary key is Id alone, so two tracked submissions with the same Id conflict.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Must receive the type that Create returned. Only the table name is set to a value; the
        /// null entries leave no schema, view, function or SQL query mapping.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "FormSubmissions");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Runs after the table settings so an implementing part of this partial class can
            // adjust them; without a body the call does nothing.
            Customize(runtimeEntityType);
        }

        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}
