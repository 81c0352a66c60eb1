/*
 * Wraps a role identifier string in its own value type. Equality is an exact ordinal comparison of
 * Value, and the attributes below attach the JSON and type converters.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(RoleId.RoleIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(RoleId.RoleIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(RoleId.RoleIdTypeConverter))]
public readonly partial struct RoleId : IComparable<RoleId>, IEquatable<RoleId>
{
    public string Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public RoleId(string value)
    {
        // Null is rejected here, but default(RoleId) still has a null Value and so does not equal
        // Empty.
        Value = value ?? throw new ArgumentNullException(nameof(value));
    }

    public static readonly RoleId Empty = new RoleId(string.Empty);

    public bool Equals(RoleId other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is RoleId && Equals((RoleId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value;

    public static bool operator ==(RoleId a, RoleId b) => a.Equals(b);
    public static bool operator !=(RoleId a, RoleId b) => !(a == b);

    /// <summary>
    /// string.Compare without options uses the current culture, so this ordering can differ from
    /// the ordinal equality used by Equals.
    /// </summary>
    public int CompareTo(RoleId other) => string.Compare(Value, other.Value);
}
