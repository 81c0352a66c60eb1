/*
 * Records which container a user selected for one application, keyed by user, container and
 * application ids. The navigation properties stay null until something sets them.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class UserIdentitySelectedContainer:IBaseEntity
{
    public string UserId { get; set; }
    public UserIdentity? User { get; set; }
    public IdsContainerId IdsContainerId { get; set; }
    public IdsContainer? IdsContainer { get; set; }
    
    public long  IdsApplicationId { get; set; }
    public IdsApplication? IdsApplication { get; set; }

    /// <summary>
    /// Takes the raw long application id, which UserIdentity passes as applicationId.Value.
    /// </summary>
    public UserIdentitySelectedContainer(string userId,IdsContainerId idsContainerId,long idsApplicationId)
    {
        UserId = userId;
        IdsContainerId = idsContainerId;
        IdsApplicationId = idsApplicationId;
    }

}
