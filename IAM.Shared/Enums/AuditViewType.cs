/*
 * Ways an audited record may be accessed: view, print or export.
 */
namespace  IAM.Shared.Enums;

public enum AuditViewType
{
  View,
  Print,
  Export
}
