/*
 * Carries the name and active flag for a new language level. The constructor leaves Id unset, so
 * it holds its default unless assigned later.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.LanguageLevels.Commands;

public class CreateLanguageLevelCommand : ICommand<LanguageLevelId>
{
    public CreateLanguageLevelCommand(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
    }

    public LanguageLevelId Id { get; set; }

    public string Name { get; set; }
    public bool IsActive { get; set; }
}
