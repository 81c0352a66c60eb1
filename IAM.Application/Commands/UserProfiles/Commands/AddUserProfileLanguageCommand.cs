/*
 * Carries the data for attaching a language and its level to a user profile, answered with a
 * Result holding a UserProfileLanguageId. The constructor copies all four ids and then sets Id
 * from UserProfileLanguageId.New().
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class AddUserProfileLanguageCommand : ICommand<UserProfileLanguageId>, IRequest<Result<UserProfileLanguageId>>
{
    public AddUserProfileLanguageCommand(UserId userId, UserProfileId userProfileId, LanguageId languageId, LanguageLevelId languageLevelId)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        LanguageId = languageId;
        LanguageLevelId = languageLevelId;
        Id = UserProfileLanguageId.New();
    }

    /// <summary>
    /// Readable by all, but only the constructor assigns it.
    /// </summary>
    public UserProfileLanguageId Id { get; private set; }
    public UserId UserId { get; set; }

    public UserProfileId UserProfileId { get; set; }
    public LanguageId LanguageId { get; set; }
    public LanguageLevelId LanguageLevelId { get; set; }
}
