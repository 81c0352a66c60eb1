/*
 * Wraps a long as an application id in a readonly struct, so it is kept apart from other ids while
 * comparisons, hashing and ordering use the number. Unlike the Guid-based ids it has no New().
 * Empty is zero. Nested stateless converters, chosen by the attributes, convert it through
 * TypeDescriptor to and from long and string, and write it to both JSON libraries as a plain JSON
 * number.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each JSON library reads only its own attribute, and both are needed for the id to appear as
    /// a bare number.
    /// </summary>
    [JsonConverter(typeof(IdsApplicationIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(IdsApplicationIdSystemTextJsonConverter))]
    [TypeConverter(typeof(IdsApplicationIdTypeConverter))]
    public readonly struct IdsApplicationId : IComparable<IdsApplicationId>, IEquatable<IdsApplicationId>
    {
        public long Value { get; }
        public IdsApplicationId(long value) => Value = value;
        /// <summary>
        /// Zero is also what default(IdsApplicationId) holds, so an unset id equals Empty.
        /// </summary>
        public static readonly IdsApplicationId Empty = new (0L);
        public bool Equals(IdsApplicationId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, IdsApplicationId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(IdsApplicationId a, IdsApplicationId b) => a.Equals(b);
        public static bool operator !=(IdsApplicationId a, IdsApplicationId b) => !(a == b);
        /// <summary>
        /// Numeric ordering, so 2 sorts before 10 even though "10" sorts before "2" as text.
        /// </summary>
        public int CompareTo(IdsApplicationId other) => Value.CompareTo(other.Value);

        private class IdsApplicationIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(long) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// Only a boxed long matches the first pattern, so a boxed int goes to the base
            /// converter. A string is parsed with long.TryParse: "42" gives 42, while "", "abc" or
            /// the out-of-range "9223372036854775808" fall to the base converter and are rejected.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (long g) => new IdsApplicationId(g),
                  (string s) when !string.IsNullOrEmpty(s) && long.TryParse(s, out var g) => new IdsApplicationId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// The sourceType parameter here is the destination type being asked about.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(long) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is IdsApplicationId guidValue
                    ? destinationType == typeof(long)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class IdsApplicationIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(IdsApplicationId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((IdsApplicationId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading as long? lets a JSON null return null instead of failing the numeric
                // conversion.
                var id = serializer.Deserialize<long?>(reader);
                return id == null ? null : new IdsApplicationId(id.Value);
            }
        }

        private class IdsApplicationIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<IdsApplicationId>
        {
            /// <summary>
            /// GetInt64 needs a JSON number token that fits in a long. A quoted "42" or a null
            /// token throws instead of being read.
            /// </summary>
            public override IdsApplicationId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (reader.GetInt64());
            /// <summary>
            /// Written as a JSON number, not a string, which matches what Read accepts.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, IdsApplicationId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteNumberValue(value.Value);
        }
    }
}
