/*
 * Kinds of audited change; None is the default value, zero.
 */
namespace  IAM.Shared.Enums
{
    public enum AuditType
    {
        None,
        Create,
        Update,
        Delete
    }
}
