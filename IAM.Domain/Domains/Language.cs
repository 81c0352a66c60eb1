/*
 * Holds a named language with an active flag; the constructor sets IsActive, overriding its true
 * initializer, and assigns a fresh id.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Models;

namespace IAM.Domain.Domains;

public class Language : IBaseEntity
{
    public Language(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = LanguageId.New();
    }

    public LanguageId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
