/*
 * Marker interfaces for domain events and notifications, and an entity base whose two concurrent
 * queues collect them in the order TryAdd adds them.
 */
using System.Collections.Concurrent;

namespace IAM.Shared.Domain;

public interface IBaseEntity
{
}

public abstract class BaseEntity : IEntity
{
    public IProducerConsumerCollection<IDomainEvent> DomainEvents { get; } = new ConcurrentQueue<IDomainEvent>();
    public IProducerConsumerCollection<IDomainNotification> DomainNotifications { get; } = new ConcurrentQueue<IDomainNotification>();
}

public interface IDomainEvent
{
}

public interface IDomainNotification
{
}
