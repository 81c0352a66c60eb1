using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

/// <summary>
/// Links a user profile to a language and a language level. The id and owning profile can only be
/// set inside the class after construction, while the language and level can be changed later.
/// </summary>
public class UserProfileLanguage : IBaseEntity
{
    public UserProfileLanguage(UserProfileId userProfileId, LanguageId languageId, LanguageLevelId languageLevelId)
    {
        UserProfileId = userProfileId;
        LanguageId = languageId;
        LanguageLevelId = languageLevelId;
        // The id is generated in code at construction, so it exists before the row is saved.
        Id = UserProfileLanguageId.New();
    }

    public UserProfileLanguageId Id { get; private set; }
    public UserProfileId UserProfileId { get; private set; }
    public UserProfile? UserProfile { get; private set; }
    public LanguageId LanguageId { get; set; }
    public Language? Language { get; set; }
    public LanguageLevelId LanguageLevelId { get; set; }
    public LanguageLevel? LanguageLevel { get; set; }
}
