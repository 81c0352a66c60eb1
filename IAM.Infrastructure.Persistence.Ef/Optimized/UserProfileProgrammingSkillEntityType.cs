/*
 * Describes the UserProfileProgrammingSkill entity to Entity Framework Core as runtime model
 * metadata, so the mapping is not discovered by reflection over the domain class at startup.
 * Create registers the entity type with its five columns, its primary key and three indexes. The
 * three foreign-key methods then link it to its principal entity types and add navigations, and
 * CreateAnnotations maps it to a table. Create must run on the type before any foreign-key method,
 * because those methods look up its properties by name, and the principal types must already have
 * an "Id" key.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using IAM.Domain.Domains;
using IAM.Shared.Ids;
using IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    /// <summary>
    /// Holds only static builders and no state; everything is stored in the RuntimeModel passed to
    /// Create.
    /// </summary>
    internal class UserProfileProgrammingSkillEntityType
    {
        /// <summary>
        /// Adds the entity type to the model under the domain class's full name. A null
        /// baseEntityType means the type takes part in no inheritance mapping.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "IAM.Domain.Domains.UserProfileProgrammingSkill",
                typeof(UserProfileProgrammingSkill),
                baseEntityType);

            // Passing the auto-property's compiler-named backing field lets EF set Id without a
            // public setter. PropertySaveBehavior.Throw makes EF throw if Id is changed after the
            // entity has been saved. The converter turns the strongly typed id into a value the
            // database provider can store.
            var id = runtimeEntityType.AddProperty(
                "Id",
                typeof(UserProfileProgrammingSkillId),
                propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<Id>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                nullable: false,
                valueConverter: new UserProfileProgrammingSkillIdConverter());

            // TechnicalId is one of three required id columns, each with its own converter. Each
            // of the three is later used as a foreign key.
            var technicalId = runtimeEntityType.AddProperty("TechnicalId", typeof(TechnicalId), propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("TechnicalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<TechnicalId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly), nullable: false, valueConverter: new TechnicalIdConverter());

            var technicalLevelId = runtimeEntityType.AddProperty("TechnicalLevelId", typeof(TechnicalLevelId), propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("TechnicalLevelId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<TechnicalLevelId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly), nullable: false, valueConverter: new TechnicalLevelIdConverter());

            var userProfileId = runtimeEntityType.AddProperty("UserProfileId", typeof(UserProfileId), propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("UserProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<UserProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly), nullable: false, valueConverter: new UserProfileIdConverter());

            // Years is a plain int, so it needs no converter. Nullability is left to EF's default,
            // and an int cannot hold null.
            var Years = runtimeEntityType.AddProperty("Years", typeof(int), propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("Years", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<Years>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The primary key is the single Id column.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            runtimeEntityType.SetPrimaryKey(key);

            // Each foreign-key column gets its own single-column index, none marked unique. Many
            // skill rows may therefore share the same technical, level or profile.
            var index = runtimeEntityType.AddIndex(
                new[] { technicalId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { technicalLevelId });

            var index1 = runtimeEntityType.AddIndex(
                new[] { userProfileId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links TechnicalId to the principal's Id key. The principal passed in must be the entity
        /// type for Technical, because the navigation is typed as Technical. With Cascade, deleting
        /// a Technical row deletes its skill rows, and required: true means a skill cannot exist
        /// without one.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TechnicalId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // Adds only the dependent-side reference; no collection is added on the Technical
            // side.
            var technical = declaringEntityType.AddNavigation("Technical",
                runtimeForeignKey,
                onDependent: true,
                typeof(Technical),
                propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("Technical", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<Technical>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Links TechnicalLevelId to the principal's Id key, with the same required cascade rule.
        /// Only a reference navigation is added on the skill.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TechnicalLevelId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var technicalLevel = declaringEntityType.AddNavigation("TechnicalLevel",
                runtimeForeignKey,
                onDependent: true,
                typeof(TechnicalLevel),
                propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("TechnicalLevel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<TechnicalLevel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Links UserProfileId to the profile's Id key with cascade delete. Unlike the other two
        /// relationships, this one is navigable from both ends.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey3(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserProfileId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("Id")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            var userProfile = declaringEntityType.AddNavigation("UserProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(UserProfile),
                propertyInfo: typeof(UserProfileProgrammingSkill).GetProperty("UserProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfileProgrammingSkill).GetField("<UserProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The profile exposes the skills as a read-only collection. PropertyAccessMode.Field
            // makes EF read and fill the private _userProfileProgrammingSkills field instead of
            // that property. Because eagerLoaded is false, skills are loaded only when a query
            // asks for them.
            var UserProfileProgrammingSkills = principalEntityType.AddNavigation("UserProfileProgrammingSkills",
                runtimeForeignKey,
                onDependent: false,
                typeof(System.Collections.Generic.IReadOnlyCollection<IAM.Domain.Domains.UserProfileProgrammingSkill>),
                propertyInfo: typeof(UserProfile).GetProperty("UserProfileProgrammingSkills", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserProfile).GetField("_userProfileProgrammingSkills", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.Field,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Only the table name gets a value. The null entries record that the type has no schema,
        /// view, SQL query or function mapping, so the provider's default schema applies.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserProfileProgrammingSkills");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}
