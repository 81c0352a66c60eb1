/*
 * Wraps a Guid in a distinct value type, so UserProfileExperienceId values cannot be passed where
 * another Guid-based id type is expected. Equality, ordering and hashing all come from the wrapped
 * Guid, and serialization goes through the converters named in the attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserProfileExperienceId.UserProfileExperienceIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserProfileExperienceId.UserProfileExperienceIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserProfileExperienceId.UserProfileExperienceIdTypeConverter))]
public readonly partial struct UserProfileExperienceId : IComparable<UserProfileExperienceId>, IEquatable<UserProfileExperienceId>
{
    public Guid Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserProfileExperienceId(Guid value)
    {
        // Any Guid is accepted, Guid.Empty included.
        Value = value;
    }

    /// <summary>
    /// Holds Guid.Empty, so it also equals default(UserProfileExperienceId).
    /// </summary>
    public static readonly UserProfileExperienceId Empty = new UserProfileExperienceId(Guid.Empty);

    /// <summary>
    /// Guid.NewGuid produces a random version 4 Guid, so every call yields a fresh id.
    /// </summary>
    public static UserProfileExperienceId New() => new UserProfileExperienceId(Guid.NewGuid());

    public bool Equals(UserProfileExperienceId other) => Value.Equals(other.Value);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        return obj is UserProfileExperienceId && Equals((UserProfileExperienceId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value.ToString();

    public static bool operator ==(UserProfileExperienceId a, UserProfileExperienceId b) => a.Equals(b);
    public static bool operator !=(UserProfileExperienceId a, UserProfileExperienceId b) => !(a == b);

    /// <summary>
    /// Guid.CompareTo returns 0 exactly when Equals is true, so sorting and equality agree.
    /// </summary>
    public int CompareTo(UserProfileExperienceId other) => Value.CompareTo(other.Value);
}
