/*
 * Technical level lookup entity with a name and an active flag; construction gives it a fresh Id
 * from TechnicalLevelId.New().
 */
using IAM.Shared.Domain;
using IAM.Shared.Base;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class TechnicalLevel:IBaseEntity
{
    /// <summary>
    /// The constructor always overwrites this default with its argument.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public TechnicalLevel(string name,bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = TechnicalLevelId.New();
    }

    public TechnicalLevelId Id { get; set; }
    public string Name { get; set; }
}
