/*
 * Lets EF Core store strongly typed ids and value objects as plain Guid or string columns, and
 * store lists as JSON text. Each converter pairs a save lambda with a read lambda. The save lambda
 * takes the inner Value out of the wrapper. The read lambda builds a new wrapper around the column
 * value. The nullable variants turn a missing id into a NULL column and back. The JSON list
 * converters use Newtonsoft.Json and fall back to an empty list when deserialization yields null.
 */
using IAM.Shared.Ids;
using IAM.Shared.Models;
using IAM.Shared.ValueObjects;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Newtonsoft.Json;

namespace IAM.Infrastructure.Persistence.Ef.Converters.IdsConverters;

// Value converters of the strongly typed ids, value objects and JSON columns (the mappings and the compiled model name them)

public class UserProfileIdConverter() : ValueConverter<UserProfileId, Guid>(id => id.Value, value => new UserProfileId(value));

/// <summary>
/// Every Guid converter in this shape follows the same steps. On save it writes the id's Value, and
/// on read it wraps the column Guid in a new id, so the id type never reaches the database. A row
/// whose column holds g comes back as new CountryId(g).
/// </summary>
public class CountryIdConverter() : ValueConverter<CountryId, Guid>(id => id.Value, value => new CountryId(value));

public class UserProfileGuardianIdConverter() : ValueConverter<UserProfileGuardianId, Guid>(id => id.Value, value => new UserProfileGuardianId(value));

public class TechnicalLevelIdConverter() : ValueConverter<TechnicalLevelId, Guid>(id => id.Value, value => new TechnicalLevelId(value));

public class TechnicalIdConverter() : ValueConverter<TechnicalId, Guid>(id => id.Value, value => new TechnicalId(value));

public class SmsGroupIdConverter() : ValueConverter<SmsGroupId, Guid>(id => id.Value, value => new SmsGroupId(value));

public class RelationTypeIdConverter() : ValueConverter<RelationTypeId, Guid>(id => id.Value, value => new RelationTypeId(value));

public class ProjectTypeIdConverter() : ValueConverter<ProjectTypeId, Guid>(id => id.Value, value => new ProjectTypeId(value));

public class NationalityIdConverter() : ValueConverter<NationalityId, Guid>(id => id.Value, value => new NationalityId(value));

public class JobLocationIdConverter() : ValueConverter<JobLocationId, Guid>(id => id.Value, value => new JobLocationId(value));

public class IdsContainerIdConverter() : ValueConverter<IdsContainerId, Guid>(id => id.Value, value => new IdsContainerId(value));

public class RegionIdConverter() : ValueConverter<RegionId, Guid>(id => id.Value, value => new RegionId(value));

public class LanguageLevelIdConverter() : ValueConverter<LanguageLevelId, Guid>(id => id.Value, value => new LanguageLevelId(value));

public class LanguageIdConverter() : ValueConverter<LanguageId, Guid>(id => id.Value, value => new LanguageId(value));

public class InitiativeRegisterIdConverter() : ValueConverter<InitiativeRegisterId, Guid>(id => id.Value, value => new InitiativeRegisterId(value));

public class IdsApplicationRoleIdConverter() : ValueConverter<IdsApplicationRoleId, Guid>(id => id.Value, value => new IdsApplicationRoleId(value));

public class EducationLevelIdConverter() : ValueConverter<EducationLevelId, Guid>(id => id.Value, value => new EducationLevelId(value));

public class UserProfileTrainingIdConverter() : ValueConverter<UserProfileTrainingId, Guid>(id => id.Value, value => new UserProfileTrainingId(value));

public class UserProfileProjectIdConverter() : ValueConverter<UserProfileProjectId, Guid>(id => id.Value, value => new UserProfileProjectId(value));

public class UserProfileProgrammingSkillIdConverter() : ValueConverter<UserProfileProgrammingSkillId, Guid>(id => id.Value, value => new UserProfileProgrammingSkillId(value));

public class UserProfileExperienceIdConverter() : ValueConverter<UserProfileExperienceId, Guid>(id => id.Value, value => new UserProfileExperienceId(value));

public class UserProfileEducationIdConverter() : ValueConverter<UserProfileEducationId, Guid>(id => id.Value, value => new UserProfileEducationId(value));

public class UserIdentityNotificationIdConverter() : ValueConverter<UserIdentityNotificationId, Guid>(id => id.Value, value => new UserIdentityNotificationId(value));

public class SmsTemplateIdConverter() : ValueConverter<SmsTemplateId, Guid>(id => id.Value, value => new SmsTemplateId(value));

public class SmsNotificationIdConverter() : ValueConverter<SmsNotificationId, Guid>(id => id.Value, value => new SmsNotificationId(value));

public class InitiativePublishIdConverter() : ValueConverter<InitiativePublishId, Guid>(id => id.Value, value => new InitiativePublishId(value));

public class EmailGroupIdConverter() : ValueConverter<EmailGroupId, Guid>(id => id.Value, value => new EmailGroupId(value));

public class UserProfileLanguageIdConverter() : ValueConverter<UserProfileLanguageId, Guid>(id => id.Value, value => new UserProfileLanguageId(value));

public class FormTemplateIdConverter() : ValueConverter<FormTemplateId, Guid>(id => id.Value, value => new FormTemplateId(value));

public class FormSubmissionIdConverter() : ValueConverter<FormSubmissionId, Guid>(id => id.Value, value => new FormSubmissionId(value));

public class EmailTemplateIdConverter() : ValueConverter<EmailTemplateId, Guid>(id => id.Value, value => new EmailTemplateId(value));

public class EmailNotificationIdConverter() : ValueConverter<EmailNotificationId, Guid>(id => id.Value, value => new EmailNotificationId(value));

public class CityIdConverter() : ValueConverter<CityId, Guid>(id => id.Value, value => new CityId(value));

public class AuditIdConverter() : ValueConverter<AuditId, Guid>(id => id.Value, value => new AuditId(value));

public class EducationalEntityIdConverter() : ValueConverter<EducationalEntityId, Guid>(id => id.Value, value => new EducationalEntityId(value));

public class AuditViewIdConverter() : ValueConverter<AuditViewId, Guid>(id => id.Value, value => new AuditViewId(value));

/// <summary>
/// Nullable variants serve optional columns. id.HasValue tests the Nullable wrapper, and
/// id.Value.Value first unwraps it and then reads the Guid inside. A missing CityId therefore
/// stores NULL, and a NULL column reads back as a null CityId instead of failing on value.Value.
/// </summary>
public class CityIdNullableConverter() : ValueConverter<CityId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new CityId(value.Value) : null);

public class RelationTypeIdNullableConverter() : ValueConverter<RelationTypeId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new RelationTypeId(value.Value) : null);

public class NationalityIdNullableConverter() : ValueConverter<NationalityId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new NationalityId(value.Value) : null);

public class FormSubmissionIdNullableConverter() : ValueConverter<FormSubmissionId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new FormSubmissionId(value.Value) : null);

public class EducationalEntityIdNullableConverter() : ValueConverter<EducationalEntityId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new EducationalEntityId(value.Value) : null);

public class CountryIdNullableConverter() : ValueConverter<CountryId?, Guid?>(id => id.HasValue ? id.Value.Value : null, value => value.HasValue ? new CountryId(value.Value) : null);

/// <summary>
/// UserId maps to a string column instead of a Guid, with the same pairing: unwrap on save and wrap
/// on read.
/// </summary>
public class UserIdConverter() : ValueConverter<UserId, string>(id => id.Value, value => new UserId(value));

/// <summary>
/// String is a reference type, so the read side tests value != null rather than HasValue. A null
/// column gives a null UserId, and any non-null string is wrapped as it is.
/// </summary>
public class UserIdNullableConverter() : ValueConverter<UserId?, string?>(id => id.HasValue ? id.Value.Value : null, value => value != null ? new UserId(value) : null);

/// <summary>
/// National id, mobile and email value objects are stored as their raw string. Reading a row calls
/// the constructor again, so any check that constructor performs also runs on data loaded from the
/// database.
/// </summary>
public class NationalIdConverter() : ValueConverter<NationalId, string>(value => value.Value, value => new NationalId(value));

public class MobileConverter() : ValueConverter<Mobile, string>(value => value.Value, value => new Mobile(value));

public class EmailAddressConverter() : ValueConverter<EmailAddress, string>(value => value.Value, value => new EmailAddress(value));

/// <summary>
/// Lists are stored as JSON text written by Newtonsoft.Json, so a list of "a" and "b" is saved as
/// ["a","b"]. A stored JSON null deserializes to null, and the ?? turns it into an empty list. A
/// null list saved through this converter is written as null and reads back as an empty list.
/// </summary>
public class ListStringConverter() : ValueConverter<List<string>, string>(value => JsonConvert.SerializeObject(value), value => JsonConvert.DeserializeObject<List<string>>(value) ?? new List<string>());

/// <summary>
/// This is the same JSON round trip for KeyValueDictionary lists. The stored shape is whatever
/// Newtonsoft.Json writes for that type's public members, so renaming those members changes how
/// existing rows deserialize.
/// </summary>
public class KeyValueDictionaryConverter() : ValueConverter<List<KeyValueDictionary>, string>(value => JsonConvert.SerializeObject(value), value => JsonConvert.DeserializeObject<List<KeyValueDictionary>>(value) ?? new List<KeyValueDictionary>());

/// <summary>
/// Question answers follow the same pattern, including the empty-list fallback when the stored JSON
/// is null.
/// </summary>
public class QuestionAnswersListConverter() : ValueConverter<List<QuestionAnswer>, string>(value => JsonConvert.SerializeObject(value), value => JsonConvert.DeserializeObject<List<QuestionAnswer>>(value) ?? new List<QuestionAnswer>());
