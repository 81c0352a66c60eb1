/*
 * Holds a named role that an application offers, linking an application's long id to a role's
 * string id, plus the containers that use it.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class IdsApplicationRole : IBaseEntity
{
    /// <summary>
    /// Keeps the given id, while the other constructor makes a new Guid-based one; neither sets the
    /// Role or IdsApplication navigations.
    /// </summary>
    public IdsApplicationRole(
        IdsApplicationRoleId id,
        long idsApplicationId,
        string roleId,
        string name,
        string? nameAlt = null)
    {
        Id = id;
        RoleId = roleId;
        IdsApplicationId = idsApplicationId;
        Name = name;
        NameAlt = nameAlt;
    }

    public IdsApplicationRole(
        long idsApplicationId,
        string roleId,
        string name,
        string? nameAlt = null)
    {
        Id = new IdsApplicationRoleId(Guid.NewGuid());
        RoleId = roleId;
        IdsApplicationId = idsApplicationId;
        Name = name;
        NameAlt = nameAlt;
    }

    public IdsApplicationRoleId Id { get; private set; }
    public UserIdentityRole Role { get; set; }
    public string RoleId { get; set; }
    /// <summary>
    /// Private setters on Id and IdsApplicationId mean only the constructors here set them, while
    /// RoleId can be changed by IdsApplication.UpdateRole.
    /// </summary>
    public long IdsApplicationId { get; private set; }
    public IdsApplication IdsApplication { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public IReadOnlyCollection<IdsApplicationRoleContainer> IdsApplicationRoleContainers =>
        _idsApplicationRoleContainers.ToList();

    private readonly List<IdsApplicationRoleContainer> _idsApplicationRoleContainers = new();
}
