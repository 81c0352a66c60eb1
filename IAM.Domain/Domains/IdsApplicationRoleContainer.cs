/*
 * Links one IdsContainer to one IdsApplicationRole by their ids; IdsContainer.AddRole creates
 * these links and RemoveRole drops them, and the constructor leaves both navigation properties
 * unset.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

/// <summary>
/// بناء واجهة المستخدم من الصلاحيات - لا تربط بالنظامي
/// </summary>
public sealed class IdsApplicationRoleContainer: IBaseEntity
{
    public IdsApplicationRoleContainer(IdsContainerId idsContainerId, IdsApplicationRoleId idsApplicationRoleId)
    {
        IdsContainerId = idsContainerId;
        IdsApplicationRoleId = idsApplicationRoleId;
    }

    public IdsContainerId IdsContainerId { get; set; }
    public IdsContainer IdsContainer { get; set; }


    public IdsApplicationRoleId IdsApplicationRoleId { get; set; }
    public IdsApplicationRole IdsApplicationRole { get; set; }
}
