/*
 * Wraps a Guid in a distinct value type, so UserProfileGuardianId values cannot be passed where
 * another Guid-based id type is expected. Equality, ordering and hashing are delegated to the
 * Guid, and serialization goes through the converters named in the attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserProfileGuardianId.UserProfileGuardianIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserProfileGuardianId.UserProfileGuardianIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserProfileGuardianId.UserProfileGuardianIdTypeConverter))]
public readonly partial struct UserProfileGuardianId : IComparable<UserProfileGuardianId>, IEquatable<UserProfileGuardianId>
{
    public Guid Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserProfileGuardianId(Guid value)
    {
        // Any Guid is accepted, including Guid.Empty.
        Value = value;
    }

    /// <summary>
    /// Holds Guid.Empty, so it also equals default(UserProfileGuardianId).
    /// </summary>
    public static readonly UserProfileGuardianId Empty = new UserProfileGuardianId(Guid.Empty);

    /// <summary>
    /// Guid.NewGuid produces a random version 4 Guid, so each call yields a fresh id.
    /// </summary>
    public static UserProfileGuardianId New() => new UserProfileGuardianId(Guid.NewGuid());

    public bool Equals(UserProfileGuardianId other) => Value.Equals(other.Value);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is UserProfileGuardianId && Equals((UserProfileGuardianId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();

    public static bool operator ==(UserProfileGuardianId a, UserProfileGuardianId b) => a.Equals(b);
    public static bool operator !=(UserProfileGuardianId a, UserProfileGuardianId b) => !(a == b);

    /// <summary>
    /// Guid.CompareTo returns 0 exactly when Equals is true, so ordering agrees with equality.
    /// </summary>
    public int CompareTo(UserProfileGuardianId other) => Value.CompareTo(other.Value);
}
