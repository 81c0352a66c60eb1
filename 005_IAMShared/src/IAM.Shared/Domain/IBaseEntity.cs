namespace IAM.Shared.Domain;

public interface IBaseEntity
{
}

public abstract class BaseEntity : IBaseEntity
{
}

public interface IDomainEvent
{
}

public interface IDomainNotification
{
}
