/*
 * Honorific titles numbered from 1, so default(Title), which is zero, has no name.
 */
namespace  IAM.Shared.Enums
{
    public enum Title
    {
        Mr = 1,
        Mrs = 2,
        Ms = 3,
        Miss = 4,
        Madam = 5,
        Dr = 6,
        Professor = 7

    }
}
