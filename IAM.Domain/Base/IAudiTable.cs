namespace IAM.Domain.Base;

/// <summary>
/// Marks an entity whose changes are written to the audit log
/// </summary>
public interface IAudiTable
{
}
