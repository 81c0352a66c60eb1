/*
 * Describes the UserProfileEducation entity to Entity Framework Core as a prebuilt runtime model:
 * its columns, converters, primary key, indexes, four relationships and table name. Create must
 * run first because each CreateForeignKey method looks up this type's properties by name, and each
 * expects the principal type to be built already with a key on "Id". The foreign key methods
 * attach navigations, and the last one also adds the collection on UserProfile. CreateAnnotations
 * then maps the type to its table.
 */
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds only static builders and no state, so the model code calling them decides the order
    /// and passes in the RuntimeModel and the related entity types.
    /// </summary>
    internal class UserProfileEducationEntityType
    {
        /// <summary>
        /// Registers the entity type under its full CLR name and returns it. The caller keeps that
        /// result so it can pass it back in later as declaringEntityType for the foreign key
        /// methods.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfileEducation",
                typeof(global::IAM.Domain.Domains.UserProfileEducation),
                baseEntityType);

            // The value converter turns the UserProfileEducationId wrapper into a column value and
            // back again. PropertySaveBehavior.Throw means that changing Id on an entity that has
            // already been saved makes SaveChanges throw, so the key can be set only before the
            // first insert.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(global::IAM.Shared.Ids.UserProfileEducationId),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new UserProfileEducationIdConverter());

            // A required string capped at 50 characters, which a relational provider normally
            // turns into a NOT NULL column of that length.
            var college = runtimeEntityType.AddProperty(
                "College",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("College", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<College>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                maxLength: 50);

            // Optional foreign key: the CLR type is a nullable CountryId, so a null value stores
            // NULL and the Country relationship stays empty for that row.
            var countryId = runtimeEntityType.AddProperty(
                "CountryId",
                typeof(global::IAM.Shared.Ids.CountryId?),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("CountryId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<CountryId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueConverter: new CountryIdConverter());

            // Required foreign key, with a non-nullable wrapper and nullable: false, which fits
            // the required: true set in CreateForeignKey2.
            var educationLevelId = runtimeEntityType.AddProperty(
                "EducationLevelId",
                typeof(global::IAM.Shared.Ids.EducationLevelId),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("EducationLevelId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<EducationLevelId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueConverter: new EducationLevelIdConverter());

            // Optional foreign key that pairs with EducationalEntityOther below; its converter is
            // the one built for the nullable wrapper type.
            var educationalEntityId = runtimeEntityType.AddProperty(
                "EducationalEntityId",
                typeof(global::IAM.Shared.Ids.EducationalEntityId?),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("EducationalEntityId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<EducationalEntityId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                valueConverter: new EducationalEntityIdNullableConverter());

            // An optional free-text column of up to 50 characters, independent of the
            // EducationalEntityId reference above.
            var educationalEntityOther = runtimeEntityType.AddProperty(
                "EducationalEntityOther",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("EducationalEntityOther", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<EducationalEntityOther>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                maxLength: 50);

            // A non-nullable decimal; no precision or scale is given here, so the provider's
            // default decimal mapping applies.
            var grade = runtimeEntityType.AddProperty(
                "Grade",
                typeof(decimal),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("Grade", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<Grade>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                maxLength: 50);

            var gradeOff = runtimeEntityType.AddProperty(
                "GradeOff",
                typeof(decimal),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("GradeOff", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<GradeOff>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                maxLength: 50);

            // Nullable int, so rows can be stored with no graduation year at all, whereas
            // RegisterYear below is required.
            var graduationYear = runtimeEntityType.AddProperty(
                "GraduationYear",
                typeof(int?),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("GraduationYear", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<GraduationYear>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // A plain boolean with no converter; the provider maps it to its usual boolean column
            // type.
            var isTechnicalEducation = runtimeEntityType.AddProperty(
                "IsTechnicalEducation",
                typeof(bool),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("IsTechnicalEducation", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<IsTechnicalEducation>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            var registerYear = runtimeEntityType.AddProperty(
                "RegisterYear",
                typeof(int),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("RegisterYear", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<RegisterYear>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            var speciality = runtimeEntityType.AddProperty(
                "Speciality",
                typeof(string),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("Speciality", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<Speciality>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                maxLength: 50);

            // Another required boolean, kept independently of GraduationYear; nothing in this
            // model ties the two values together.
            var stillStudying = runtimeEntityType.AddProperty(
                "StillStudying",
                typeof(bool),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("StillStudying", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<StillStudying>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            // The required owner reference, turned into a column value by UserProfileIdConverter
            // and used by CreateForeignKey4 to link each education row to its profile.
            var userProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(global::IAM.Shared.Ids.UserProfileId),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<UserProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueConverter: new UserProfileIdConverter());

            // A single-column key on Id, later made primary. Any foreign key that points at this
            // type would have to find it through FindKey on "Id".
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // One unnamed, non-unique index for each foreign key column (CountryId,
            // EducationLevelId, EducationalEntityId, UserProfileId), so lookups and cascade
            // deletes on the principal side can seek rather than scan. Several educations may
            // share any one of these values.
            var index = runtimeEntityType.AddIndex(
                new[] { countryId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { educationLevelId });

            var index1 = runtimeEntityType.AddIndex(
                new[] { educationalEntityId });

            var index2 = runtimeEntityType.AddIndex(
                new[] { userProfileId });

            // The returned type is not yet complete: foreign keys and annotations are added by the
            // calls that follow.
            return runtimeEntityType;
        }

        /// <summary>
        /// Links CountryId to the principal's "Id" key. The `!` marks only suppress nullable
        /// warnings, so a principal built without an "Id" property or key passes null along rather
        /// than failing at the lookup.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The relationship is optional, since required is not passed. Cascade still applies,
            // so deleting a Country also deletes every education row that references it, not only
            // setting CountryId to null.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("CountryId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade);

            // Adds only the dependent-side Country navigation, bound to its backing field. No
            // inverse collection is registered on Country.
            var country = declaringEntityType.AddNavigation("Country",
                runtimeForeignKey,
                onDependent: true,
                typeof(global::IAM.Domain.Domains.Country),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("Country", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<Country>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same pattern as CreateForeignKey1, but required: true makes every education row need an
        /// EducationLevel.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // With Cascade, deleting one EducationLevel removes all education rows that point to
            // it. If, for example, three profiles list that level, all three education rows go.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("EducationLevelId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var educationLevel = declaringEntityType.AddNavigation("EducationLevel",
                runtimeForeignKey,
                onDependent: true,
                typeof(global::IAM.Domain.Domains.EducationLevel),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("EducationLevel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<EducationLevel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Optional link to EducationalEntity by EducationalEntityId, with cascade delete and only
        /// a dependent-side navigation.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("EducationalEntityId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade);

            var educationalEntity = declaringEntityType.AddNavigation("EducationalEntity",
                runtimeForeignKey,
                onDependent: true,
                typeof(global::IAM.Domain.Domains.EducationalEntity),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("EducationalEntity", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<EducationalEntity>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// The required owning relationship. It is the only one of the four that also registers a
        /// navigation on the principal, so UserProfile can load its educations.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey4(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // Cascade here means deleting a UserProfile deletes all of its education rows.
            // Required means an education row cannot be saved without a valid UserProfileId.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // The reference from each education back to its profile, bound to the auto-property's
            // backing field like the other navigations.
            var userProfile = declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(global::IAM.Domain.Domains.UserProfile),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfileEducation).GetField("<UserProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The inverse collection on UserProfile, exposed as IReadOnlyCollection.
            // PropertyAccessMode.Field makes EF always fill and read the private
            // _userProfileEducations field directly, never the public property, so renaming that
            // field breaks the binding.
            var userProfileEducations = principalEntityType.AddNavigation("UserProfileEducations",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<global::IAM.Domain.Domains.UserProfileEducation>),
                propertyInfo: typeof(global::IAM.Domain.Domains.UserProfile).GetProperty("UserProfileEducations", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::IAM.Domain.Domains.UserProfile).GetField("_userProfileEducations", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Must be called on the same instance Create returned. It sets only relational mapping
        /// annotations, not properties or keys.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // The null values mark the entity as not mapped to a function, a raw SQL query or a
            // view, so queries go against the table set below.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the provider's or model's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is plural while the entity name is singular, so any raw SQL has to
            // use this exact name.
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfileEducations");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
