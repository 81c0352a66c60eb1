/*
 * Wraps a Guid in its own value type so an EducationalEntityId can't be mixed up with another
 * Guid-based id, while equality, hashing, ordering and text all come from the wrapped Guid. The
 * attributes attach three nested, stateless converters: one for string and Guid conversion through
 * TypeDescriptor, and one each for Newtonsoft.Json and System.Text.Json. Both JSON converters
 * write the bare Guid.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each JSON library reads only its own attribute. Without one of them, that serializer would
    /// write the struct as an object with a Value property instead of a plain Guid string.
    /// </summary>
    [JsonConverter(typeof(EducationalEntityIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(EducationalEntityIdSystemTextJsonConverter))]
    [TypeConverter(typeof(EducationalEntityIdTypeConverter))]
    public readonly struct EducationalEntityId : IComparable<EducationalEntityId>, IEquatable<EducationalEntityId>
    {
        public Guid Value { get; }
        public EducationalEntityId(Guid value) => Value = value;
        /// <summary>
        /// Equal to default(EducationalEntityId), because a default struct holds Guid.Empty, so an
        /// unset id and Empty cannot be told apart.
        /// </summary>
        public static readonly EducationalEntityId Empty = new (Guid.Empty);
        public static EducationalEntityId New() => new (Guid.NewGuid());
        public bool Equals(EducationalEntityId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed EducationalEntityId matches. A bare Guid, or a different id type holding
        /// the same Guid, still compares unequal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, EducationalEntityId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(EducationalEntityId a, EducationalEntityId b) => a.Equals(b);
        public static bool operator !=(EducationalEntityId a, EducationalEntityId b) => !(a == b);
        public int CompareTo(EducationalEntityId other) => Value.CompareTo(other.Value);

        private class EducationalEntityIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// A Guid is wrapped directly. A string is wrapped only if it is non-empty and
            /// Guid.TryParse accepts it. Anything else, including an empty or malformed string,
            /// goes to the base converter, which rejects it rather than returning Empty.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new EducationalEntityId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new EducationalEntityId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// Despite its name, sourceType here is the destination type being asked about.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is EducationalEntityId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class EducationalEntityIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(EducationalEntityId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((EducationalEntityId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading as Guid? lets a JSON null come back as null instead of failing in the
                // Guid conversion.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new EducationalEntityId(id.Value);
            }
        }

        private class EducationalEntityIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<EducationalEntityId>
        {
            /// <summary>
            /// Expects a JSON string token. A number token makes GetString throw, and a null token
            /// gives Guid.Parse a null, so a missing id fails deserialization instead of becoming
            /// Empty.
            /// </summary>
            public override EducationalEntityId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, EducationalEntityId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
