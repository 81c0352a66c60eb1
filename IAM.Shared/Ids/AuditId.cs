/*
 * Wraps a Guid in a distinct AuditId type that compares, hashes and prints by the inner Guid.
 * Three nested converters let it cross boundaries as a bare Guid: a TypeConverter for Guid and
 * string conversion, and Newtonsoft.Json and System.Text.Json converters that write the GUID
 * alone, not an object with a Value field.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(AuditIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AuditIdSystemTextJsonConverter))]
    [TypeConverter(typeof(AuditIdTypeConverter))]
    public readonly struct AuditId : IComparable<AuditId>, IEquatable<AuditId>
    {
        public Guid Value { get; }
        public AuditId(Guid value) => Value = value;
        /// <summary>
        /// Empty equals default(AuditId), because a default struct holds Guid.Empty.
        /// </summary>
        public static readonly AuditId Empty = new (Guid.Empty);
        public static AuditId New() => new (Guid.NewGuid());
        public bool Equals(AuditId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only another boxed AuditId can be equal; a boxed Guid with the same value is not.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, AuditId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(AuditId a, AuditId b) => a.Equals(b);
        public static bool operator !=(AuditId a, AuditId b) => !(a == b);
        /// <summary>
        /// Ordering follows Guid.CompareTo, so ids made by New do not sort by when they were
        /// created.
        /// </summary>
        public int CompareTo(AuditId other) => Value.CompareTo(other.Value);

        private class AuditIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid, or a non-empty string that parses as one, becomes an AuditId. Anything
                // else, including an empty or malformed string, goes to the base TypeConverter,
                // which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new AuditId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new AuditId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Only an AuditId converts here, and only to Guid or to its string form; other
                // targets or values go to the base converter.
                return value is AuditId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class AuditIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(AuditId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((AuditId)value);
                // Serializes only the inner Guid, so the JSON holds a plain GUID string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reads as Guid?, so a JSON null yields null instead of throwing; any other token
                // must deserialize as a Guid.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new AuditId(id.Value);
            }
        }

        private class AuditIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<AuditId>
        {
            /// <summary>
            /// Expects a JSON string: Guid.Parse throws on a malformed value, and a JSON null gives
            /// a null string that it also rejects.
            /// </summary>
            public override AuditId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid as a JSON string, the form Read parses back.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, AuditId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
