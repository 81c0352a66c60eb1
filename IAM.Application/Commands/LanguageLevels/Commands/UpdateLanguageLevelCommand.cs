/*
 * Carries the Id of an existing language level plus the new Name and IsActive values, which the
 * update handler copies onto the loaded entity.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.LanguageLevels.Commands;

public class UpdateLanguageLevelCommand : ICommand<LanguageLevelId>
{
    public UpdateLanguageLevelCommand(LanguageLevelId id, string name, bool isActive)
    {
        this.Id = id;
        this.Name = name;
        this.IsActive = isActive;
    }

    public LanguageLevelId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; }
}
