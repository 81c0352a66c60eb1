/*
 * Project type lookup entity with a name and an active flag; construction gives it a fresh Id from
 * ProjectTypeId.New().
 */
using IAM.Shared.Domain;
using IAM.Shared.Base;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class ProjectType:IBaseEntity
{
    /// <summary>
    /// The constructor always overwrites this default with its argument.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public ProjectType(string name,bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = ProjectTypeId.New();
    }

    public ProjectTypeId Id { get; set; }
    public string Name { get; set; }
}
