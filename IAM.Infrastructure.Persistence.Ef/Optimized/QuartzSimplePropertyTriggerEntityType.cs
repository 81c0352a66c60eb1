/*
 * Describes to Entity Framework Core, at run time, how the QuartzSimplePropertyTrigger class maps
 * to a relational table. Create registers the entity type on a RuntimeModel with fifteen scalar
 * properties, their column names and store types, and a three-part primary key. CreateForeignKey1
 * then ties that key to the same three columns on a QuartzTrigger entity type and adds the
 * navigations in both directions. CreateAnnotations sets the table mapping. Create must run on
 * both entity types before CreateForeignKey1, because the foreign key step looks up properties and
 * the principal key by name.
 */
using System.Collections.Generic;
using System.Reflection;
using AppAny.Quartz.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ValueGeneration;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Stateless holder for the three static steps. Every value it sets lives on the
    /// RuntimeEntityType or RuntimeForeignKey passed in or returned.
    /// </summary>
    internal class QuartzSimplePropertyTriggerEntityType
    {
        /// <summary>
        /// Adds the entity type and all its properties to the model and returns it. The returned
        /// object is the handle that CreateForeignKey1 and CreateAnnotations take, so keep it.
        /// baseEntityType is passed straight through and may stay null.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The first argument is the entity's full type name, which must equal the CLR type's
            // full name. Nothing here checks that they match.
            var runtimeEntityType = model.AddEntityType(
                "AppAny.Quartz.EntityFrameworkCore.Migrations.QuartzSimplePropertyTrigger",
                typeof(QuartzSimplePropertyTrigger),
                baseEntityType);

            // Each property is bound by reflection to its public getter and to the compiler-named
            // auto-property backing field. GetField returns null if the property has no such
            // field. PreferField makes EF read and write the field directly. SchedulerName is
            // required and is part of the key. afterSaveBehavior Throw means changing it on an
            // entity that is already saved raises an error instead of issuing an update.
            var schedulerName = runtimeEntityType.AddProperty(
                "SchedulerName",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("SchedulerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<SchedulerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            // Maps the property to the SCHED_NAME column. Table and column names must match the
            // existing Quartz schema, or queries will fail against the database.
            schedulerName.AddAnnotation("Relational:ColumnName", "SCHED_NAME");
            // Sets the store type explicitly instead of letting the provider infer one, which
            // limits scheduler names to 120 characters.
            schedulerName.AddAnnotation("Relational:ColumnType", "varchar(120)");

            // Second key part, configured the same way as SchedulerName: required, never
            // generated, and immutable after save.
            var triggerName = runtimeEntityType.AddProperty(
                "TriggerName",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("TriggerName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<TriggerName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            triggerName.AddAnnotation("Relational:ColumnName", "TRIGGER_NAME");
            // Trigger names and groups each allow up to 200 characters, wider than the 120 allowed
            // for the scheduler name.
            triggerName.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // Third and last key part. Together with SchedulerName and TriggerName it forms the
            // composite identity built below.
            var triggerGroup = runtimeEntityType.AddProperty(
                "TriggerGroup",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("TriggerGroup", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<TriggerGroup>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            triggerGroup.AddAnnotation("Relational:ColumnName", "TRIGGER_GROUP");
            triggerGroup.AddAnnotation("Relational:ColumnType", "varchar(200)");

            // From here on, every property is nullable, and both before and after save it is saved
            // normally. These are ordinary data columns that can be updated in place, unlike the
            // three key columns.
            var booleanProperty1 = runtimeEntityType.AddProperty(
                "BooleanProperty1",
                typeof(bool?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("BooleanProperty1", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<BooleanProperty1>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            booleanProperty1.AddAnnotation("Relational:ColumnName", "BOOL_PROP_1");
            // tinyint(1) holds the nullable bool. A null bool? is written as SQL NULL, not as 0.
            booleanProperty1.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // Second boolean slot, mapped exactly like the first one, to BOOL_PROP_2.
            var booleanProperty2 = runtimeEntityType.AddProperty(
                "BooleanProperty2",
                typeof(bool?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("BooleanProperty2", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<BooleanProperty2>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            booleanProperty2.AddAnnotation("Relational:ColumnName", "BOOL_PROP_2");
            booleanProperty2.AddAnnotation("Relational:ColumnType", "tinyint(1)");

            // Nullable decimal slot. Its precision comes from the column type on the next-but-one
            // line, not from the CLR type.
            var decimalProperty1 = runtimeEntityType.AddProperty(
                "DecimalProperty1",
                typeof(decimal?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("DecimalProperty1", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<DecimalProperty1>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            decimalProperty1.AddAnnotation("Relational:ColumnName", "DEC_PROP_1");
            // NUMERIC(13,4) keeps 13 digits in total, 4 of them after the point. That leaves 9
            // whole digits, so the largest value is 999999999.9999, and 12.34567 is stored with
            // four decimals, as 12.3457 or 12.3456 depending on the database's rounding.
            decimalProperty1.AddAnnotation("Relational:ColumnType", "NUMERIC(13,4)");

            var decimalProperty2 = runtimeEntityType.AddProperty(
                "DecimalProperty2",
                typeof(decimal?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("DecimalProperty2", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<DecimalProperty2>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            decimalProperty2.AddAnnotation("Relational:ColumnName", "DEC_PROP_2");
            // Same precision as DEC_PROP_1. Both decimal slots share the 9-whole-digit limit.
            decimalProperty2.AddAnnotation("Relational:ColumnType", "NUMERIC(13,4)");

            // Nullable 32-bit slot stored as int. It keeps the same range as the CLR int?.
            var integerProperty1 = runtimeEntityType.AddProperty(
                "IntegerProperty1",
                typeof(int?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("IntegerProperty1", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<IntegerProperty1>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            integerProperty1.AddAnnotation("Relational:ColumnName", "INT_PROP_1");
            integerProperty1.AddAnnotation("Relational:ColumnType", "int");

            // Second int slot, configured identically to IntegerProperty1.
            var integerProperty2 = runtimeEntityType.AddProperty(
                "IntegerProperty2",
                typeof(int?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("IntegerProperty2", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<IntegerProperty2>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            integerProperty2.AddAnnotation("Relational:ColumnName", "INT_PROP_2");
            integerProperty2.AddAnnotation("Relational:ColumnType", "int");

            // Nullable 64-bit slot. BIGINT on the next-but-one line matches the long? range, so no
            // value is narrowed.
            var longProperty1 = runtimeEntityType.AddProperty(
                "LongProperty1",
                typeof(long?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("LongProperty1", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<LongProperty1>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            longProperty1.AddAnnotation("Relational:ColumnName", "LONG_PROP_1");
            longProperty1.AddAnnotation("Relational:ColumnType", "BIGINT");

            // Second long slot, mapped like LongProperty1.
            var longProperty2 = runtimeEntityType.AddProperty(
                "LongProperty2",
                typeof(long?),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("LongProperty2", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<LongProperty2>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            longProperty2.AddAnnotation("Relational:ColumnName", "LONG_PROP_2");
            longProperty2.AddAnnotation("Relational:ColumnType", "BIGINT");

            // The three string slots are optional. A null string is written as SQL NULL.
            var stringProperty1 = runtimeEntityType.AddProperty(
                "StringProperty1",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("StringProperty1", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<StringProperty1>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            stringProperty1.AddAnnotation("Relational:ColumnName", "STR_PROP_1");
            // varchar(512) caps each string slot at 512 characters. Longer values are left to the
            // database to reject or cut.
            stringProperty1.AddAnnotation("Relational:ColumnType", "varchar(512)");

            // Second string slot, same 512-character column type.
            var stringProperty2 = runtimeEntityType.AddProperty(
                "StringProperty2",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("StringProperty2", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<StringProperty2>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            stringProperty2.AddAnnotation("Relational:ColumnName", "STR_PROP_2");
            stringProperty2.AddAnnotation("Relational:ColumnType", "varchar(512)");

            // Third string slot, same mapping as the other two.
            var stringProperty3 = runtimeEntityType.AddProperty(
                "StringProperty3",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("StringProperty3", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<StringProperty3>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            stringProperty3.AddAnnotation("Relational:ColumnName", "STR_PROP_3");
            stringProperty3.AddAnnotation("Relational:ColumnType", "varchar(512)");

            // Optional time zone identifier, stored as text of at most 80 characters. No parsing
            // or validation of the identifier happens here.
            var timeZoneId = runtimeEntityType.AddProperty(
                "TimeZoneId",
                typeof(string),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("TimeZoneId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<TimeZoneId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                afterSaveBehavior: PropertySaveBehavior.Save,
                beforeSaveBehavior: PropertySaveBehavior.Save);
            timeZoneId.AddAnnotation("Relational:ColumnName", "TIME_ZONE_ID");
            timeZoneId.AddAnnotation("Relational:ColumnType", "varchar(80)");

            // Builds the composite key in this column order. The principal lookup in
            // CreateForeignKey1 lists the same properties in the same order, and a different order
            // there would make FindKey return no key. For example, a row with ("main", "t1", "g1")
            // is identified by all three values together, so two rows may share a trigger name as
            // long as the group or scheduler differs.
            var key = runtimeEntityType.AddKey(
                new[] { schedulerName, triggerName, triggerGroup });
            // Promotes that key to the primary key. EF tracks instances by it, so two tracked
            // objects with the same three values conflict.
            runtimeEntityType.SetPrimaryKey(key);

            // The caller receives the populated type and passes it on to the later steps.
            return runtimeEntityType;
        }

        /// <summary>
        /// Makes the composite key columns of this entity a foreign key to the principal entity
        /// type. Both arguments must already have been built by their Create methods. The principal
        /// must have a key on SchedulerName, TriggerName and TriggerGroup, or FindKey finds
        /// nothing.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The dependent side reuses its own primary-key properties as the foreign key, so each
            // row points to exactly one trigger, and at most one row per trigger can exist.
            // Cascade delete removes the row when its QuartzTrigger is deleted. required: true
            // means the row cannot exist without that trigger.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SchedulerName"),
                    declaringEntityType.FindProperty("TriggerName"),
                    declaringEntityType.FindProperty("TriggerGroup") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("SchedulerName"),
                    principalEntityType.FindProperty("TriggerName"),
                    principalEntityType.FindProperty("TriggerGroup") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Reference navigation on the dependent side (onDependent: true). Through the same
            // reflection and field binding used for scalar properties, it lets a
            // QuartzSimplePropertyTrigger reach its QuartzTrigger.
            var trigger = declaringEntityType.AddNavigation("Trigger",
                runtimeForeignKey,
                onDependent: true,
                typeof(QuartzTrigger),
                propertyInfo: typeof(QuartzSimplePropertyTrigger).GetProperty("Trigger", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzSimplePropertyTrigger).GetField("<Trigger>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            // Inverse navigation on QuartzTrigger, typed as a collection. It is bound to
            // QuartzTrigger's own property and backing field, not to this class's.
            var simplePropertyTriggers = principalEntityType.AddNavigation("SimplePropertyTriggers",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<QuartzSimplePropertyTrigger>),
                propertyInfo: typeof(QuartzTrigger).GetProperty("SimplePropertyTriggers", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(QuartzTrigger).GetField("<SimplePropertyTriggers>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                PropertyAccessMode.PreferField);

            // Returns the foreign key so the caller can keep a reference to the relationship just
            // registered.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Attaches the relational mapping to the entity type. It can run independently of
        /// CreateForeignKey1 but needs the type returned by Create.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // The function, schema, SQL query and view annotations are set to null explicitly. The
            // entity therefore maps to a plain table in the connection's default schema rather
            // than to a function, a query or a view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Binds the entity to the QRTZ_SIMPROP_TRIGGERS table. The column names set in Create
            // are resolved within it.
            runtimeEntityType.AddAnnotation("Relational:TableName", "QRTZ_SIMPROP_TRIGGERS");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            // View schema stays null, which is consistent with having no view name.
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
