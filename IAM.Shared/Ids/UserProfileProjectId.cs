/*
 * Types the Guid id of a profile project entry so it cannot be confused with other Guid ids. All
 * equality, hashing, ordering and string output defer to the wrapped Guid. A nested TypeConverter
 * accepts a Guid or a parsable string and gives back Guid or string. Nested Newtonsoft.Json and
 * System.Text.Json converters write the id as a bare GUID string and read it back. The three
 * attributes on the struct attach these converters, so no other setup is required.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// The attributes make the private nested converters visible to both serializers and to
    /// TypeDescriptor.
    /// </summary>
    [JsonConverter(typeof(UserProfileProjectIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(UserProfileProjectIdSystemTextJsonConverter))]
    [TypeConverter(typeof(UserProfileProjectIdTypeConverter))]
    public readonly struct UserProfileProjectId : IComparable<UserProfileProjectId>, IEquatable<UserProfileProjectId>
    {
        public Guid Value { get; }
        public UserProfileProjectId(Guid value) => Value = value;
        /// <summary>
        /// Empty is the id of Guid.Empty, equal to an unassigned default(UserProfileProjectId).
        /// </summary>
        public static readonly UserProfileProjectId Empty = new (Guid.Empty);
        /// <summary>
        /// Wraps a newly generated random Guid each time it is called.
        /// </summary>
        public static UserProfileProjectId New() => new (Guid.NewGuid());
        public bool Equals(UserProfileProjectId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only another UserProfileProjectId in boxed form can be equal; a boxed Guid with the same
        /// value cannot.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, UserProfileProjectId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(UserProfileProjectId a, UserProfileProjectId b) => a.Equals(b);
        public static bool operator !=(UserProfileProjectId a, UserProfileProjectId b) => !(a == b);
        public int CompareTo(UserProfileProjectId other) => Value.CompareTo(other.Value);

        private class UserProfileProjectIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Lets Guid and string be converted from, alongside the base converter's own sources.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid becomes an id directly, and a string does only when it is non-empty and
                // Guid.TryParse succeeds; an empty or malformed string is passed to the base
                // converter.
                return value switch
                {
                  (Guid g) => new UserProfileProjectId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new UserProfileProjectId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// sourceType here is the target of the conversion, whatever its name says.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Only when the value is a UserProfileProjectId: a Guid target gives Value and a
                // string target gives Value.ToString() in the default hyphenated format;
                // everything else uses the base converter.
                return value is UserProfileProjectId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class UserProfileProjectIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(UserProfileProjectId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((UserProfileProjectId)value);
                // Writes only the Guid, so the id appears as a plain GUID string in JSON.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A JSON null deserializes to a null Guid? and so returns null rather than
                // throwing.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new UserProfileProjectId(id.Value);
            }
        }

        private class UserProfileProjectIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserProfileProjectId>
        {
            /// <summary>
            /// The token is parsed with Guid.Parse, so it must be a valid GUID string or Guid.Parse
            /// throws.
            /// </summary>
            public override UserProfileProjectId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid as a JSON string, matching what Read expects.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserProfileProjectId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
