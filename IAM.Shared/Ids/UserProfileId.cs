/*
 * Wraps a Guid in a distinct value type, so UserProfileId values cannot be passed where another
 * Guid-based id type is expected. Equality, ordering and hashing come from the wrapped Guid, and
 * serialization goes through the converters named in the attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserProfileId.UserProfileIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserProfileId.UserProfileIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserProfileId.UserProfileIdTypeConverter))]
public readonly partial struct UserProfileId : IComparable<UserProfileId>, IEquatable<UserProfileId>
{
    public Guid Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserProfileId(Guid value)
    {
        // Any Guid is accepted, including Guid.Empty.
        Value = value;
    }

    /// <summary>
    /// Holds Guid.Empty, so it also equals default(UserProfileId).
    /// </summary>
    public static readonly UserProfileId Empty = new UserProfileId(Guid.Empty);

    /// <summary>
    /// Guid.NewGuid produces a random version 4 Guid, so each call yields a fresh id.
    /// </summary>
    public static UserProfileId New() => new UserProfileId(Guid.NewGuid());

    public bool Equals(UserProfileId other) => Value.Equals(other.Value);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is UserProfileId && Equals((UserProfileId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();

    public static bool operator ==(UserProfileId a, UserProfileId b) => a.Equals(b);
    public static bool operator !=(UserProfileId a, UserProfileId b) => !(a == b);

    /// <summary>
    /// Guid.CompareTo returns 0 exactly when Equals is true, so ordering agrees with equality.
    /// </summary>
    public int CompareTo(UserProfileId other) => Value.CompareTo(other.Value);
}
