/*
 * Notification severities; Info is zero and so the default value.
 */
namespace  IAM.Shared.Enums
{
    public enum NotificationType
    {
          Info,
          Danger, 
          Warning,
          Success
    }
}
