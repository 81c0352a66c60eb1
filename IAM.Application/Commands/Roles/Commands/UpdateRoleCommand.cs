/*
 * Input for updating a role, answered with a RoleId.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Roles.Commands;

public class UpdateRoleCommand : ICommand<RoleId>
{
    public UpdateRoleCommand(string id, string name, string normalizedName, string concurrencyStamp)
    {
        Id = id;
        Name = name;
        NormalizedName = normalizedName;
        ConcurrencyStamp = concurrencyStamp;
    }

    /// <summary>
    /// A nullable string rather than RoleId; the update handler rejects null or empty values before
    /// looking the role up.
    /// </summary>
    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? NormalizedName { get; set; }
    public string? ConcurrencyStamp { get; set; }
}
