/*
 * Gives a profile language entry a Guid-backed id type of its own, so it cannot be passed where
 * another Guid id is expected. Equality, hashing, ordering and text form all defer to the wrapped
 * Guid. The nested TypeConverter turns Guids and parsable strings into ids and ids back into Guid
 * or string. The two JSON converters write the id as a bare GUID string for Newtonsoft.Json and
 * System.Text.Json. The attributes on the struct attach all three, so nothing else has to register
 * them.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Attaching the private converters here lets each serializer and TypeDescriptor find them with
    /// no setup elsewhere.
    /// </summary>
    [JsonConverter(typeof(UserProfileLanguageIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(UserProfileLanguageIdSystemTextJsonConverter))]
    [TypeConverter(typeof(UserProfileLanguageIdTypeConverter))]
    public readonly struct UserProfileLanguageId : IComparable<UserProfileLanguageId>, IEquatable<UserProfileLanguageId>
    {
        public Guid Value { get; }
        public UserProfileLanguageId(Guid value) => Value = value;
        /// <summary>
        /// Empty wraps Guid.Empty and so equals default(UserProfileLanguageId).
        /// </summary>
        public static readonly UserProfileLanguageId Empty = new (Guid.Empty);
        /// <summary>
        /// Every call wraps a new random Guid from Guid.NewGuid.
        /// </summary>
        public static UserProfileLanguageId New() => new (Guid.NewGuid());
        public bool Equals(UserProfileLanguageId other) => Value.Equals(other.Value);
        /// <summary>
        /// Boxed equality holds only against another UserProfileLanguageId, never against a boxed
        /// Guid of the same value.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, UserProfileLanguageId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(UserProfileLanguageId a, UserProfileLanguageId b) => a.Equals(b);
        public static bool operator !=(UserProfileLanguageId a, UserProfileLanguageId b) => !(a == b);
        public int CompareTo(UserProfileLanguageId other) => Value.CompareTo(other.Value);

        private class UserProfileLanguageIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Guid and string are accepted as sources on top of the base converter's own list.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid is wrapped as is; a string is wrapped only when it is non-empty and
                // Guid.TryParse succeeds, otherwise it goes to the base converter, so "not-a-guid"
                // does not yield an id here.
                return value switch
                {
                  (Guid g) => new UserProfileLanguageId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new UserProfileLanguageId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// The sourceType parameter actually names the destination type being checked.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // For a UserProfileLanguageId value, a Guid target returns Value and a string
                // target returns Value.ToString() in the default hyphenated form; any other
                // combination goes to the base converter.
                return value is UserProfileLanguageId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class UserProfileLanguageIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(UserProfileLanguageId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((UserProfileLanguageId)value);
                // Writing the inner Guid makes the JSON a plain GUID string rather than an object
                // with a Value property.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Deserializing as Guid? turns a JSON null into a null result instead of an
                // exception.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new UserProfileLanguageId(id.Value);
            }
        }

        private class UserProfileLanguageIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserProfileLanguageId>
        {
            /// <summary>
            /// Reads the token as a string and parses it with Guid.Parse, so it must hold a valid
            /// GUID string or Guid.Parse throws.
            /// </summary>
            public override UserProfileLanguageId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Emits the Guid as a JSON string in the same form that Read parses back.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserProfileLanguageId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
