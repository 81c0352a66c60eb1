/*
 * Carries the data for updating one language entry of a user profile: the entry, its owner, the
 * language and the level.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileLanguageCommand : ICommand
{
    public UpdateUserProfileLanguageCommand(UserProfileLanguageId id, UserId userId, UserProfileId userProfileId, LanguageId languageId, LanguageLevelId languageLevelId)
    {
        UserProfileId = userProfileId;
        LanguageId = languageId;
        LanguageLevelId = languageLevelId;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Fixed at construction. The remaining ids can be reassigned.
    /// </summary>
    public UserProfileLanguageId Id { get; }

    public UserId UserId { get; set; }
    
    public UserProfileId UserProfileId { get; set; }
    public LanguageId LanguageId { get; set; }
    public LanguageLevelId LanguageLevelId { get; set; }
}
