/*
 * Holds a named container owned by a user within one application, with an optional expiry date and
 * time stored separately, and links to the application roles it grants. AddRole and RemoveRole are
 * the only members here that change those links, each returning the container's Id; the collection
 * getters return copies.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class IdsContainer : BaseEntity
{
    private readonly List<UserIdentitySelectedContainer>
        userIdentitySelectedContainers = new List<UserIdentitySelectedContainer>();

    private readonly List<IdsApplicationRoleContainer> _idsApplicationRoleContainers =
        new List<IdsApplicationRoleContainer>();

    /// <summary>
    /// Generates a new Guid-based id, while the second constructor keeps a given one; neither
    /// checks the expiry values, which the code here never compares to the clock.
    /// </summary>
    public IdsContainer(
        string userId,
        long idsApplicationId,
        string name,
        string? nameAlt = null,
        DateOnly? expireDate = null,
        TimeOnly? expireTime = null
    )
    {
        Id = new IdsContainerId(Guid.NewGuid());
        UserId = userId;
        IdsApplicationId = idsApplicationId;
        Name = name;
        NameAlt = nameAlt;
        ExpireDate = expireDate;
        ExpireTime = expireTime;
    }

    public IdsContainer(
        IdsContainerId id,
        string userId,
        long idsApplicationId,
        string name,
        string? nameAlt = null,
        DateOnly? expireDate = null,
        TimeOnly? expireTime = null
    )
    {
        Id = id;
        UserId = userId;
        IdsApplicationId = idsApplicationId;
        Name = name;
        NameAlt = nameAlt;
        ExpireDate = expireDate;
        ExpireTime = expireTime;
    }

    public IdsContainerId Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public string UserId { get; set; }
    public UserIdentity UserIdentity { get; set; }
    public long IdsApplicationId { get; set; }
    public IdsApplication IdsApplication { get; set; }
    public DateOnly? ExpireDate { get; set; }
    public TimeOnly? ExpireTime { get; set; }

    public IReadOnlyCollection<UserIdentitySelectedContainer> UserIdentitySelectedContainers =>
        userIdentitySelectedContainers.ToList();

    public IReadOnlyCollection<IdsApplicationRoleContainer> IdsApplicationRoleContainers =>
        _idsApplicationRoleContainers.ToList();

    /// <summary>
    /// Builds a link from this container's Id and the role id; there is no duplicate check, so
    /// adding the same role twice stores two links.
    /// </summary>
    public Result<IdsContainerId> AddRole(IdsApplicationRoleId roleId)
    {
        IdsApplicationRoleContainer obj = new IdsApplicationRoleContainer(Id, roleId);

        _idsApplicationRoleContainers.Add(obj);

        return Result.Ok(Id);
    }

    public Result<IdsContainerId> RemoveRole(IdsApplicationRoleId roleId)
    {
        // Only the first link with a matching role id is removed; with none, NotFound is returned
        // and nothing changes.
        IdsApplicationRoleContainer? idsApplicationRoleContainer =
            _idsApplicationRoleContainers.FirstOrDefault(s => s.IdsApplicationRoleId == roleId);
        if (idsApplicationRoleContainer is null)
            return Result.Fail<IdsContainerId>(Error.NotFound(nameof(IdsApplicationRoleId)));

        _idsApplicationRoleContainers.Remove(idsApplicationRoleContainer);

        return Result.Ok(Id);
    }
}
