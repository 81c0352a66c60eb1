/*
 * Holds a Guid inside a UserIdentityNotificationId struct so this kind of id has a type of its
 * own, while equality, hashing, comparison and text formatting are all those of the Guid. Nested
 * converters named in the struct's attributes move the value between this type and Guid or string.
 * A TypeConverter serves component-model callers, and one converter each for Newtonsoft.Json and
 * System.Text.Json puts the bare Guid on the wire and reads it back.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(UserIdentityNotificationIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(UserIdentityNotificationIdSystemTextJsonConverter))]
    [TypeConverter(typeof(UserIdentityNotificationIdTypeConverter))]
    public readonly struct UserIdentityNotificationId : IComparable<UserIdentityNotificationId>, IEquatable<UserIdentityNotificationId>
    {
        public Guid Value { get; }
        public UserIdentityNotificationId(Guid value) => Value = value;
        public static readonly UserIdentityNotificationId Empty = new (Guid.Empty);
        public static UserIdentityNotificationId New() => new (Guid.NewGuid());
        /// <summary>
        /// This is value equality: two ids built from the same Guid are equal, whether created
        /// separately or copied.
        /// </summary>
        public bool Equals(UserIdentityNotificationId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, UserIdentityNotificationId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        /// <summary>
        /// Returns the Guid's default format, e.g. "a1b2c3d4-0000-4000-8000-0000000000aa", the same
        /// text the string conversions below produce.
        /// </summary>
        public override string ToString() => Value.ToString();
        public static bool operator ==(UserIdentityNotificationId a, UserIdentityNotificationId b) => a.Equals(b);
        public static bool operator !=(UserIdentityNotificationId a, UserIdentityNotificationId b) => !(a == b);
        public int CompareTo(UserIdentityNotificationId other) => Value.CompareTo(other.Value);

        private class UserIdentityNotificationIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Guid and string are the accepted sources, and for other types the answer comes from
            /// the base TypeConverter.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Anything other than a Guid or a non-empty, parseable string, such as null, "" or
                // a string with a missing digit, is passed to the base, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new UserIdentityNotificationId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new UserIdentityNotificationId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is UserIdentityNotificationId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class UserIdentityNotificationIdNewtonsoftJsonConverter : JsonConverter
        {
            /// <summary>
            /// Matches only the exact struct type, not a nullable of it.
            /// </summary>
            public override bool CanConvert(Type objectType) => objectType == typeof(UserIdentityNotificationId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((UserIdentityNotificationId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // For a JSON null the result is a null object rather than Empty. Otherwise the
                // Guid read by the serializer is wrapped.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new UserIdentityNotificationId(id.Value);
            }
        }

        private class UserIdentityNotificationIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserIdentityNotificationId>
        {
            public override UserIdentityNotificationId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes a JSON string, not an object with a Value property, so the JSON shape matches
            /// a bare Guid.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserIdentityNotificationId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
