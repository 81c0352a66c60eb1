/*
 * Exposes a read-only correlation identifier string to code that needs it.
 */
namespace  IAM.Shared.Correlation;

public interface ICorrelationIdAccessor
{
    string CorrelationId { get; }
}
