/*
 * Field visibility levels; Required aliases MustFill (3), and zero has no name.
 */
namespace  IAM.Shared.Enums
{
    public enum UiOption
    {
        MustFill = 3,
        Required = MustFill,
        Optional = 2,
        Hide =1,
    }
}
