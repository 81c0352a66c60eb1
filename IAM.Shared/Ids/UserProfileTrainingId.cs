/*
 * Wraps a Guid in a distinct value type, so UserProfileTrainingId values cannot be passed where
 * another Guid-based id type is expected. Equality, ordering and hashing are delegated to the
 * Guid, and serialization goes through the converters named in the attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserProfileTrainingId.UserProfileTrainingIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserProfileTrainingId.UserProfileTrainingIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserProfileTrainingId.UserProfileTrainingIdTypeConverter))]
public readonly partial struct UserProfileTrainingId : IComparable<UserProfileTrainingId>, IEquatable<UserProfileTrainingId>
{
    public Guid Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserProfileTrainingId(Guid value)
    {
        // Any Guid is accepted, including Guid.Empty.
        Value = value;
    }

    /// <summary>
    /// Holds Guid.Empty, so it also equals default(UserProfileTrainingId).
    /// </summary>
    public static readonly UserProfileTrainingId Empty = new UserProfileTrainingId(Guid.Empty);

    /// <summary>
    /// Guid.NewGuid produces a random version 4 Guid, so each call yields a fresh id.
    /// </summary>
    public static UserProfileTrainingId New() => new UserProfileTrainingId(Guid.NewGuid());

    public bool Equals(UserProfileTrainingId other) => Value.Equals(other.Value);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is UserProfileTrainingId && Equals((UserProfileTrainingId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();

    public static bool operator ==(UserProfileTrainingId a, UserProfileTrainingId b) => a.Equals(b);
    public static bool operator !=(UserProfileTrainingId a, UserProfileTrainingId b) => !(a == b);

    /// <summary>
    /// Guid.CompareTo returns 0 exactly when Equals is true, so ordering agrees with equality.
    /// </summary>
    public int CompareTo(UserProfileTrainingId other) => Value.CompareTo(other.Value);
}
