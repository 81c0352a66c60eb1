/*
 * Carries a language level's id and name, and starts as active when constructed.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class LanguageLevelDto : BaseDto<LanguageLevelDto, LanguageLevel>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
