/*
 * Input for creating a role; Id is a plain Guid that the constructor leaves empty, so the create
 * handler assigns a new one unless a caller sets it.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Roles.Commands;

public class CreateRoleCommand : ICommand<RoleId>
{
    public CreateRoleCommand(string name, string normalizedName, string concurrencyStamp)
    {
        Name = name;
        NormalizedName = normalizedName;
        ConcurrencyStamp = concurrencyStamp;
    }

    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? NormalizedName { get; set; }
    public string? ConcurrencyStamp { get; set; }
}
