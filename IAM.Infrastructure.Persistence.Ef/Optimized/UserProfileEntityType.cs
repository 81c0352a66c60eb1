/*
 * Describes the UserProfile entity to Entity Framework Core's runtime model in code, without
 * building it through conventions: its columns, value converters, key, indexes, relationships and
 * table mapping. Create registers the entity type with its scalar properties, primary key and
 * indexes, then returns the RuntimeEntityType. The CreateForeignKey methods take that same entity
 * type as the dependent side, plus one principal entity type, and attach one foreign key with its
 * navigations. CreateAnnotations adds the relational mapping. The foreign-key methods look
 * properties up by name and the principal's key by its "Id" property, so Create must already have
 * run for this type and for each principal.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Infrastructure.Persistence.Ef.Converters;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds only static methods that build metadata on a model passed in; instances are never
    /// created or kept.
    /// </summary>
    internal class UserProfileEntityType
    {
        /// <summary>
        /// Adds UserProfile to the model and declares its properties, key and indexes, in that
        /// order; the key and indexes refer to the property objects captured along the way. A
        /// non-null baseEntityType makes UserProfile a derived type in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The name string is the entity's identity in the model; the foreign-key methods find
            // this type through the RuntimeEntityType passed to them, not by this name.
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfile",
                typeof(UserProfile),
                baseEntityType);

            // The Id is a strongly typed id that the converter turns into a column value.
            // PropertySaveBehavior.Throw makes EF throw if a tracked entity's Id is changed after
            // it has been saved, because the key cannot be updated in place. DeclaredOnly matches
            // only members declared on UserProfile itself, so moving Id to a base class would make
            // these lookups return null.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(Shared.Ids.UserProfileId),
                propertyInfo: typeof(UserProfile).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new UserProfileIdConverter());
            // Each property passes both the public property and the compiler-named auto-property
            // backing field, so EF can read and write the field without going through the setter.
            runtimeEntityType.AddProperty(
                "Avatar",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("Avatar", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Avatar>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 200);
            // DateOnly? goes through a custom converter for storage; the comparer tells the change
            // tracker how to compare two values when deciding whether the column changed.
            var birthdate = runtimeEntityType.AddProperty(
                "Birthdate",
                typeof(DateOnly?),
                propertyInfo: typeof(UserProfile).GetProperty("Birthdate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Birthdate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new DateOnlyConverter(),
                valueComparer: new DateOnlyComparer());
            // Nullable strongly typed id, stored through a converter that accepts null; it is the
            // dependent side of the City foreign key and is indexed below.
            var cityId = runtimeEntityType.AddProperty(
                "CityId",
                typeof(Shared.Ids.CityId?),
                propertyInfo: typeof(UserProfile).GetProperty("CityId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<CityId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new CityIdNullableConverter());
            // Same pattern as CityId, for the Country relationship.
            var countryId = runtimeEntityType.AddProperty(
                "CountryId",
                typeof(Shared.Ids.CountryId?),
                propertyInfo: typeof(UserProfile).GetProperty("CountryId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<CountryId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new CountryIdNullableConverter());
            // A list of KeyValueDictionary items stored in one column of at most 4000 characters
            // through a converter. No nullable flag is passed, so the column is required.
            var extra = runtimeEntityType.AddProperty(
                "Extra",
                typeof(List<Shared.Models.KeyValueDictionary>),
                propertyInfo: typeof(UserProfile).GetProperty("Extra", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Extra>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 4000,
                valueConverter: new KeyValueDictionaryConverter());
            // Optional name field capped at 50 characters; the three name pairs that follow use
            // the same limit.
            runtimeEntityType.AddProperty(
                "FamilyName",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FamilyName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FamilyName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            runtimeEntityType.AddProperty(
                "FamilyNameEn",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FamilyNameEn", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FamilyNameEn>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            runtimeEntityType.AddProperty(
                "FatherName",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FatherName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FatherName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            runtimeEntityType.AddProperty(
                "FatherNameEn",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FatherNameEn", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FatherNameEn>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            // Unlike the other name fields, FirstName passes no nullable flag, so the column is
            // required; FirstNameEn stays optional.
            runtimeEntityType.AddProperty(
                "FirstName",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FirstName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FirstName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                maxLength: 50);
            runtimeEntityType.AddProperty(
                "FirstNameEn",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("FirstNameEn", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<FirstNameEn>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50);
            // Nullable enum with no converter, so EF stores it with its default enum mapping.
            runtimeEntityType.AddProperty(
                "Gender",
                typeof(Shared.Enums.Gender?),
                propertyInfo: typeof(UserProfile).GetProperty("Gender", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Gender>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            // Non-nullable bool with no default value set here; IsPublic below is mapped the same
            // way.
            runtimeEntityType.AddProperty(
                "IsActive",
                typeof(bool),
                propertyInfo: typeof(UserProfile).GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<IsActive>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            runtimeEntityType.AddProperty(
                "IsPublic",
                typeof(bool),
                propertyInfo: typeof(UserProfile).GetProperty("IsPublic", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<IsPublic>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // Value object stored through a converter into a column of at most 20 characters;
            // NationalId below follows the same pattern with a 50-character limit.
            runtimeEntityType.AddProperty(
                "Mobile",
                typeof(Shared.ValueObjects.Mobile),
                propertyInfo: typeof(UserProfile).GetProperty("Mobile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Mobile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 20,
                valueConverter: new MobileConverter());
            runtimeEntityType.AddProperty(
                "NationalId",
                typeof(Shared.ValueObjects.NationalId),
                propertyInfo: typeof(UserProfile).GetProperty("NationalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<NationalId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                maxLength: 50,
                valueConverter: new NationalIdConverter());
            // Nullable id for the Nationality relationship, kept for the foreign key and index
            // below.
            var nationalityId = runtimeEntityType.AddProperty(
                "NationalityId",
                typeof(Shared.Ids.NationalityId?),
                propertyInfo: typeof(UserProfile).GetProperty("NationalityId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<NationalityId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new NationalityIdNullableConverter());
            // Nullable id for the RelationType relationship, kept for the foreign key and index
            // below.
            var relationTypeId = runtimeEntityType.AddProperty(
                "RelationTypeId",
                typeof(Shared.Ids.RelationTypeId?),
                propertyInfo: typeof(UserProfile).GetProperty("RelationTypeId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<RelationTypeId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new RelationTypeIdNullableConverter());
            // Plain string rather than a strongly typed id. It refers to a UserIdentity acting as
            // guardian and is optional.
            var userGuardianId = runtimeEntityType.AddProperty(
                "UserGuardianId",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("UserGuardianId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<UserGuardianId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            // Required string foreign key to the owning UserIdentity; with CreateForeignKey6 this
            // makes every profile belong to one user.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(string),
                propertyInfo: typeof(UserProfile).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // Optional id of a UserProfileGuardian. It gets a unique index and a unique foreign
            // key below, so at most one profile can point at a given guardian.
            var userProfileGuardianId = runtimeEntityType.AddProperty(
                "UserProfileGuardianId",
                typeof(Shared.Ids.UserProfileGuardianId?),
                propertyInfo: typeof(UserProfile).GetProperty("UserProfileGuardianId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<UserProfileGuardianId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                valueConverter: new UserProfileGuardianIdConverter());

            // A single-column key on Id; UserProfile has no composite or alternate key here.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            // Marks that key as primary, which the table's primary key and the change tracker's
            // identity map rely on.
            runtimeEntityType.SetPrimaryKey(key);

            // One index per foreign-key column, so lookups and joins from a profile to City,
            // Country, Nationality, RelationType and the two user references do not scan the
            // table.
            var index = runtimeEntityType.AddIndex(
                new[] { cityId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { countryId });

            var index1 = runtimeEntityType.AddIndex(
                new[] { nationalityId });

            var index2 = runtimeEntityType.AddIndex(
                new[] { relationTypeId });

            var index3 = runtimeEntityType.AddIndex(
                new[] { userGuardianId });

            var index4 = runtimeEntityType.AddIndex(
                new[] { userId });

            // The only unique index. For example, a second profile saved with the same
            // UserProfileGuardianId as an existing one is rejected by the database. It matches the
            // unique: true on the foreign key in CreateForeignKey7.
            var index5 = runtimeEntityType.AddIndex(
                new[] { userProfileGuardianId },
                unique: true);

            // Returned so the caller can pass the same instance to the CreateForeignKey methods
            // and CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Links CityId to the principal's Id key and exposes the City reference on the profile;
        /// the principal passed in must be the City entity type.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // FindKey looks up the principal's key on its Id property, so the principal must
            // already have that key defined. Restrict blocks deleting a City while a profile still
            // references it.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("CityId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict);

            // onDependent: true places the navigation on UserProfile. City gets no inverse
            // collection here, so the relationship is navigable only from the profile.
            // FieldDuringConstruction makes EF set the backing field when it materializes an
            // entity and use the property afterwards.
            declaringEntityType.AddNavigation("City",
                runtimeForeignKey,
                onDependent: true,
                typeof(City),
                propertyInfo: typeof(UserProfile).GetProperty("City", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<City>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            // Returned to the caller, which can use it to attach further metadata.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Same shape as CreateForeignKey1, for CountryId and a Country principal, also with
        /// Restrict on delete.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("CountryId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict);

            declaringEntityType.AddNavigation("Country",
                runtimeForeignKey,
                onDependent: true,
                typeof(Country),
                propertyInfo: typeof(UserProfile).GetProperty("Country", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Country>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same shape again, for NationalityId and the Nationality principal.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("NationalityId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict);

            declaringEntityType.AddNavigation("Nationality",
                runtimeForeignKey,
                onDependent: true,
                typeof(Nationality),
                propertyInfo: typeof(UserProfile).GetProperty("Nationality", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<Nationality>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same shape again, for RelationTypeId and the RelationType principal.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey4(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("RelationTypeId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict);

            declaringEntityType.AddNavigation("RelationType",
                runtimeForeignKey,
                onDependent: true,
                typeof(RelationType),
                propertyInfo: typeof(UserProfile).GetProperty("RelationType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<RelationType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Links UserGuardianId to a UserIdentity's Id. No deleteBehavior is passed, so the
        /// AddForeignKey default applies rather than the Restrict used by the other optional links.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey5(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserGuardianId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType);

            // Navigation only on the profile side; UserIdentity gets no inverse for this link,
            // which keeps it apart from the User/UserProfiles pair in CreateForeignKey6 even
            // though both point at UserIdentity.
            declaringEntityType.AddNavigation("UserGuardian",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserIdentity),
                propertyInfo: typeof(UserProfile).GetProperty("UserGuardian", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<UserGuardian>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// The required ownership link from UserId to a UserIdentity. Both sides get navigations,
        /// so the principal passed in must be the UserIdentity entity type.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey6(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // required: true matches the non-nullable UserId column. Cascade means deleting a
            // UserIdentity also deletes every profile whose UserId points at it.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            declaringEntityType.AddNavigation("User",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserIdentity),
                propertyInfo: typeof(UserProfile).GetProperty("User", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<User>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            // Adds the inverse collection on UserIdentity. It is exposed as IReadOnlyCollection
            // and backed by the _userProfiles field, so EF fills that field rather than needing a
            // settable list property.
            principalEntityType.AddNavigation("UserProfiles",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserProfile>),
                propertyInfo: typeof(UserIdentity).GetProperty("UserProfiles", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserIdentity).GetField("_userProfiles", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// One-to-one link from UserProfileGuardianId to a UserProfileGuardian. unique: true says
        /// each guardian belongs to at most one profile, in line with the unique index built in
        /// Create.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey7(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileGuardianId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Restrict,
                unique: true);

            // Reference from the profile to its guardian, on the dependent side.
            declaringEntityType.AddNavigation("UserProfileGuardian",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserProfileGuardian),
                propertyInfo: typeof(UserProfile).GetProperty("UserProfileGuardian", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("<UserProfileGuardian>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            // Inverse reference on UserProfileGuardian. Because the foreign key is unique it is a
            // single UserProfile, not a collection.
            principalEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: false,
                typeof(UserProfile),
                propertyInfo: typeof(UserProfileGuardian).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileGuardian).GetField("<UserProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.FieldDuringConstruction);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Records relational mapping as annotations on the entity type. It is separate from
        /// Create, so it can run at any point after the type exists.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null function, schema, SQL query, view name and view schema mean the entity maps
            // only to a table, in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name used for all columns declared in Create.
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfiles");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
