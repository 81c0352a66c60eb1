/*
 * Identifies the role to delete by RoleId; the command returns no value.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
namespace IAM.Application.Commands.Roles.Commands;

public class DeleteRoleCommand : ICommand
{
    public DeleteRoleCommand(RoleId id)
    {
        Id = id;
    }

    public RoleId Id { get; set; }
}
