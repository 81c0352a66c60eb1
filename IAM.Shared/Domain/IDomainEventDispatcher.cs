/*
 * Dispatches domain events and domain notifications asynchronously, one item per call.
 */
namespace  IAM.Shared.Domain;

public interface IDomainEventDispatcher
{
    Task DispatchEvent(IDomainEvent devent);
    Task DispatchNotification(IDomainNotification devent);
}
