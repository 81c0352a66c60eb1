/*
 * Registers the UserProfileLanguage entity in a prebuilt EF Core runtime model; a row ties a user
 * profile to a language and a language level. Create adds the id-typed properties, each stored
 * through a value converter, a primary key on Id, and one index per foreign-key column. The three
 * CreateForeignKey methods then link LanguageId, LanguageLevelId and UserProfileId to their
 * principals' Id keys and add the navigations, and CreateAnnotations names the table. Create must
 * run for this type and for every principal before the foreign-key methods, which find properties
 * and keys by name.
 */
using System.Collections.Generic;
using System.Reflection;
using IAM.Domain.Domains;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;
using IAM.Shared.Ids;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    internal class UserProfileLanguageEntityType
    {
        /// <summary>
        /// Adds the entity type under its full type name, optionally below a base type, and returns
        /// it for the later foreign-key and annotation steps.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfileLanguage",
                typeof(UserProfileLanguage),
                baseEntityType);

            // Each property holds a strongly typed id struct, and the converter given here turns
            // it into a value the column can store and back again. Id also gets afterSaveBehavior
            // Throw, so changing the key of a saved row is an error.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(UserProfileLanguageId),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueConverter: new UserProfileLanguageIdConverter());

            // LanguageId, LanguageLevelId and UserProfileId keep the default save behavior, so
            // they can be reassigned after saving to move the row to another language, level or
            // profile.
            var languageId = runtimeEntityType.AddProperty(
                "LanguageId",
                typeof(LanguageId),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("LanguageId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<LanguageId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueConverter: new LanguageIdConverter());

            var languageLevelId = runtimeEntityType.AddProperty(
                "LanguageLevelId",
                typeof(LanguageLevelId),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("LanguageLevelId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<LanguageLevelId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueConverter: new LanguageLevelIdConverter());

            var userProfileId = runtimeEntityType.AddProperty(
                "UserProfileId",
                typeof(UserProfileId),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<UserProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueConverter: new UserProfileIdConverter());

            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Non-unique indexes, one per foreign-key column, so finding or cascade-deleting rows
            // by language, level or profile does not have to scan the table.
            var index = runtimeEntityType.AddIndex(
                new[] { languageId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { languageLevelId });

            var index1 = runtimeEntityType.AddIndex(
                new[] { userProfileId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links LanguageId to the principal's Id key as a required relationship with cascade
        /// delete, so removing a language row removes every profile entry that uses it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("LanguageId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // onDependent true puts the Language reference on this entity; no inverse collection
            // is added on the principal.
            var language = declaringEntityType.AddNavigation("Language",
                runtimeForeignKey,
                onDependent: true,
                typeof(Language),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("Language", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<Language>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Same pattern for LanguageLevelId: required, cascading from the level row, with only the
        /// LanguageLevel reference navigation.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("LanguageLevelId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var languageLevel = declaringEntityType.AddNavigation("LanguageLevel",
                runtimeForeignKey,
                onDependent: true,
                typeof(LanguageLevel),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("LanguageLevel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<LanguageLevel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Links UserProfileId to the profile's Id key, required and cascading, so deleting a
        /// profile deletes its language entries. Unlike the other two links, it adds navigations on
        /// both ends.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var userProfile = declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserProfile),
                propertyInfo: typeof(UserProfileLanguage).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileLanguage).GetField("<UserProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The profile exposes an IReadOnlyCollection property, which has no Add method for EF
            // to use. PropertyAccessMode.Field therefore makes EF read and fill the
            // _userProfileLanguages field directly.
            var userProfileLanguages = principalEntityType.AddNavigation("UserProfileLanguages",
                runtimeForeignKey,
                onDependent: false,
                typeof(IReadOnlyCollection<UserProfileLanguage>),
                propertyInfo: typeof(UserProfile).GetProperty("UserProfileLanguages", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("_userProfileLanguages", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field);

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null schema, view, function and SQL query entries leave the entity mapped only to
            // the UserProfileLanguages table in the default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfileLanguages");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
