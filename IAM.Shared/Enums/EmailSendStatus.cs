/*
 * Stages of sending an email, from Pending through Sending to Completed.
 */
namespace  IAM.Shared.Enums
{
    public enum EmailSendStatus
    {
        Pending,
        Sending,
        Completed
    }
}
