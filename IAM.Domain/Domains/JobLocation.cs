/*
 * Holds a named job location with an active flag; the constructor sets IsActive, overriding its
 * true initializer, and assigns a fresh id.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class JobLocation : IBaseEntity
{
    public JobLocation(string name, bool isActive)
    {
        Name = name;
        IsActive = isActive;
        Id = JobLocationId.New();
    }

    public JobLocationId Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
