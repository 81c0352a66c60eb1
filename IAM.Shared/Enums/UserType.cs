/*
 * Kinds of user with explicit numbers; Company is zero, the default.
 */
namespace  IAM.Shared.Enums
{
    public enum UserType
    {
        Company = 0,
        Operation = 1,
        Warehouse = 2,
        Employee = 3,
    }
}
