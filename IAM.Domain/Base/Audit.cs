/*
 * One audit-log row, filled in by ApplicationDbContext on each save. It records the kind of
 * change, the table, the time and the acting user, along with JSON for the key, old values, new
 * values and changed columns.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Base;

public class Audit : IBaseEntity
{
    /// <summary>
    /// The id is generated when the row object is created, so the row has its key before it is
    /// saved.
    /// </summary>
    public AuditId Id { get; set; } = AuditId.New();
    public UserId? UserId { get; set; }
    public string Type { get; set; }
    public string TableName { get; set; }
    public DateTime DateTime { get; set; }
    public string? OldValues { get; set; }
    public string? NewValues { get; set; }
    public string? AffectedColumns { get; set; }
    public string PrimaryKey { get; set; }
}
