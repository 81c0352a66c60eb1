/*
 * Wraps a Guid as the id of a profile programming-skill entry, giving it a type that the compiler
 * keeps apart from other Guid ids. Comparisons, hashing and ToString are answered by the wrapped
 * Guid, so identity is purely the Guid's value. Three private converters, bound by attributes on
 * the struct, let the id travel as a bare Guid: TypeDescriptor conversion to and from Guid or
 * string, and Newtonsoft.Json and System.Text.Json converters that write and read a plain GUID
 * string. Reading from text succeeds only for strings Guid parsing accepts.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Binding the converters by attribute means both JSON libraries and TypeDescriptor use them
    /// without registration.
    /// </summary>
    [JsonConverter(typeof(UserProfileProgrammingSkillIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(UserProfileProgrammingSkillIdSystemTextJsonConverter))]
    [TypeConverter(typeof(UserProfileProgrammingSkillIdTypeConverter))]
    public readonly struct UserProfileProgrammingSkillId : IComparable<UserProfileProgrammingSkillId>, IEquatable<UserProfileProgrammingSkillId>
    {
        public Guid Value { get; }
        public UserProfileProgrammingSkillId(Guid value) => Value = value;
        /// <summary>
        /// Empty carries Guid.Empty, which is also what default(UserProfileProgrammingSkillId)
        /// holds, so both compare equal.
        /// </summary>
        public static readonly UserProfileProgrammingSkillId Empty = new (Guid.Empty);
        /// <summary>
        /// Produces a new id around a random Guid from Guid.NewGuid on each call.
        /// </summary>
        public static UserProfileProgrammingSkillId New() => new (Guid.NewGuid());
        public bool Equals(UserProfileProgrammingSkillId other) => Value.Equals(other.Value);
        /// <summary>
        /// Matches only a boxed UserProfileProgrammingSkillId; null and any other type, including
        /// Guid, give false.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, UserProfileProgrammingSkillId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(UserProfileProgrammingSkillId a, UserProfileProgrammingSkillId b) => a.Equals(b);
        public static bool operator !=(UserProfileProgrammingSkillId a, UserProfileProgrammingSkillId b) => !(a == b);
        public int CompareTo(UserProfileProgrammingSkillId other) => Value.CompareTo(other.Value);

        private class UserProfileProgrammingSkillIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Adds Guid and string to the source types the base converter supports.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Guids are wrapped straight away; a string must be non-empty and pass
                // Guid.TryParse, so for example "abc" is not turned into an id and is handed to
                // the base converter instead.
                return value switch
                {
                  (Guid g) => new UserProfileProgrammingSkillId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new UserProfileProgrammingSkillId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// The parameter called sourceType is the type the caller wants to convert to.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Converting a UserProfileProgrammingSkillId to Guid yields Value, and converting
                // it to string yields Value.ToString() in the default hyphenated layout; all other
                // values and targets are left to the base converter.
                return value is UserProfileProgrammingSkillId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class UserProfileProgrammingSkillIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(UserProfileProgrammingSkillId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((UserProfileProgrammingSkillId)value);
                // The struct is written as its inner Guid, so the JSON holds just a GUID string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Going through Guid? lets a JSON null come back as null; any non-null token must
                // be something Newtonsoft reads as a Guid.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new UserProfileProgrammingSkillId(id.Value);
            }
        }

        private class UserProfileProgrammingSkillIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserProfileProgrammingSkillId>
        {
            /// <summary>
            /// Requires a string token that Guid.Parse accepts; anything else makes Guid.Parse
            /// throw.
            /// </summary>
            public override UserProfileProgrammingSkillId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid as a JSON string, which Read can parse back to the same id.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserProfileProgrammingSkillId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
