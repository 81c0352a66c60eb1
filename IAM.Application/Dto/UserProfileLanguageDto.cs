using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Links a profile to a language and the level of that language, mapped to and from
/// UserProfileLanguage.
/// </summary>
public class UserProfileLanguageDto : BaseDto<UserProfileLanguageDto, UserProfileLanguage>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public Guid LanguageId { get; set; }
    public Guid LanguageLevelId { get; set; }
}
