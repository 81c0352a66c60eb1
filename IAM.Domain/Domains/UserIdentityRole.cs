/*
 * Identity role with a string key and optional default names, with its application roles exposed
 * as a copied read-only list. The constructor passes the name to the base role.
 */
using System.Collections.Generic;
using System.Linq;
using IAM.Shared.Domain;
using Microsoft.AspNetCore.Identity;

namespace IAM.Domain.Domains;

public class UserIdentityRole:IdentityRole<string>, IBaseEntity
{
    private readonly List<IdsApplicationRole> _idsApplicationRoles = new List<IdsApplicationRole>();
    public string? DefaultName { get; set; }
    public string? DefaultNameAlt { get; set; }
    public IReadOnlyCollection<IdsApplicationRole> IdsApplicationRoles => _idsApplicationRoles.ToList();
    public UserIdentityRole (string name):base(name)
    {
        
    }
}
