/*
 * Extends the OpenIddict Entity Framework Core application entity, keyed by long, with a URL,
 * logos and a list of IdsApplicationRole entries. AddRole, UpdateRole and RemoveRole are the only
 * members here that change that list; the getters hand out copies, so changing a returned
 * collection leaves the entity as it was.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;
using OpenIddict.EntityFrameworkCore.Models;

namespace IAM.Domain.Domains;

public class IdsApplication :
    OpenIddictEntityFrameworkCoreApplication<long, IdsAuthorization, IdsToken>, IBaseEntity
{
    public string? Url { get; set; }
    public string? Logo { get; set; }
    public string? LogoAlt { get; set; }

    public IReadOnlyCollection<IdsApplicationRole> IdsApplicationRoles => _idsApplicationRoles.ToList();


    /// <summary>
    /// Creates a role with a new Guid-based id, linked to this application's Id, storing
    /// roleId.Value as a string; there is no duplicate check.
    /// </summary>
    public Result<IdsApplicationRoleId> AddRole(RoleId roleId, string name, string? nameAlt = null)
    {
        IdsApplicationRole obj = new IdsApplicationRole(
            Id,
            roleId.Value,
            name,
            nameAlt);

        _idsApplicationRoles.Add(obj);

        return Result.Ok(obj.Id);
    }

    public Result<IdsApplicationRoleId> UpdateRole(IdsApplicationRoleId id, RoleId roleId, string name,
        string? nameAlt = null)
    {
        // Looks the role up by its IdsApplicationRoleId; a missing id returns NotFound and changes
        // nothing.
        var obj = _idsApplicationRoles.FirstOrDefault(s => s.Id == id);
        if (obj is null)
            return Result.Fail<IdsApplicationRoleId>(Error.NotFound(nameof(IdsApplicationRole)));

        obj.Name = name;
        obj.NameAlt = nameAlt;
        obj.RoleId = roleId.Value;

        return Result.Ok(obj.Id);
    }

    public Result<IdsApplicationRoleId> RemoveRole(IdsApplicationRoleId id)
    {
        var obj = _idsApplicationRoles.FirstOrDefault(s => s.Id == id);
        if (obj is null)
            return Result.Fail<IdsApplicationRoleId>(Error.NotFound(nameof(IdsApplicationRoleId)));

        _idsApplicationRoles.Remove(obj);

        return Result.Ok(id);
    }

    public IReadOnlyCollection<UserIdentitySelectedContainer> UserIdentitySelectedContainers =>
        userIdentitySelectedContainers.ToList();

    /// <summary>
    /// Field initializers run before any constructor, so these lists exist even though they are
    /// declared last.
    /// </summary>
    private readonly List<IdsApplicationRole> _idsApplicationRoles = new();
    private readonly List<UserIdentitySelectedContainer> userIdentitySelectedContainers = new();
}
