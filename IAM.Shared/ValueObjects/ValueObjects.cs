/*
 * Three single-string records whose ToString returns the bare value instead of the record's
 * default property listing.
 */
namespace IAM.Shared.ValueObjects;

public record NationalId(string Value)
{
    public override string ToString() => Value;
}

public record Mobile(string Value)
{
    public override string ToString() => Value;
}

public record EmailAddress(string Value)
{
    public override string ToString() => Value;
}
