/*
 * Interval choices Once and Divide; Once is the default value, zero.
 */
namespace  IAM.Shared.Enums
{
    public enum Interval
    {
        Once,
        Divide
    }
}
