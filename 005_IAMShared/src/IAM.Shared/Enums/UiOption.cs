namespace  IAM.Shared.Enums
{
    public enum UiOption
    {
        MustFill = 3,
        Optional = 2,
        Hide =1,
    }
}
