/*
 * Entities expose pending domain events and notifications through concurrent producer-consumer
 * collections.
 */
using System.Collections.Concurrent;

namespace  IAM.Shared.Domain;

public interface IEntity : IBaseEntity
{
    IProducerConsumerCollection<IDomainEvent> DomainEvents { get; }
    IProducerConsumerCollection<IDomainNotification> DomainNotifications { get; }
}
