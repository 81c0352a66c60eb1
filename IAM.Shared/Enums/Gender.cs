/*
 * Gender values; Male is zero and therefore the default value.
 */
namespace  IAM.Shared.Enums
{
    public enum Gender
    {
        Male,
        Female
    }
}
