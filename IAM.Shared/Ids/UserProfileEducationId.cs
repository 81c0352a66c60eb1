/*
 * Wraps a Guid in a distinct value type, so UserProfileEducationId values cannot be passed where
 * another Guid-based id type is expected. Equality, ordering and hashing are all delegated to the
 * Guid, and serialization goes through the converters named in the attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserProfileEducationId.UserProfileEducationIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserProfileEducationId.UserProfileEducationIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserProfileEducationId.UserProfileEducationIdTypeConverter))]
public readonly partial struct UserProfileEducationId : IComparable<UserProfileEducationId>, IEquatable<UserProfileEducationId>
{
    public Guid Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserProfileEducationId(Guid value)
    {
        // Any Guid is accepted, including Guid.Empty.
        Value = value;
    }

    /// <summary>
    /// Holds Guid.Empty, so it also equals default(UserProfileEducationId).
    /// </summary>
    public static readonly UserProfileEducationId Empty = new UserProfileEducationId(Guid.Empty);

    /// <summary>
    /// Guid.NewGuid produces a random version 4 Guid, so each call yields a fresh id.
    /// </summary>
    public static UserProfileEducationId New() => new UserProfileEducationId(Guid.NewGuid());

    public bool Equals(UserProfileEducationId other) => Value.Equals(other.Value);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is UserProfileEducationId && Equals((UserProfileEducationId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();

    public static bool operator ==(UserProfileEducationId a, UserProfileEducationId b) => a.Equals(b);
    public static bool operator !=(UserProfileEducationId a, UserProfileEducationId b) => !(a == b);

    /// <summary>
    /// Guid.CompareTo returns 0 exactly when Equals is true, so ordering agrees with equality.
    /// </summary>
    public int CompareTo(UserProfileEducationId other) => Value.CompareTo(other.Value);
}
