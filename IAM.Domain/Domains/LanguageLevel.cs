/*
 * Holds a named language level with an active flag; the constructor sets IsActive, overriding its
 * true initializer, and assigns a fresh id.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class LanguageLevel : IBaseEntity
{
    public LanguageLevel(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = LanguageLevelId.New();
    }

    public LanguageLevelId Id { get; set; }
    public string Name { get; set; }

    public bool IsActive { get; set; } = true;
}
