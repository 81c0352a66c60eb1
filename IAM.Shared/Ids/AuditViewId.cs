/*
 * Gives AuditViewId its own struct around a Guid, with equality, hashing, ordering and text all
 * taken from that Guid. Nested converters let the id travel as a bare Guid: a TypeConverter for
 * Guid and string values, plus Newtonsoft.Json and System.Text.Json converters that emit just the
 * GUID, not an object with a Value field.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(AuditViewIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AuditViewIdSystemTextJsonConverter))]
    [TypeConverter(typeof(AuditViewIdTypeConverter))]
    public readonly struct AuditViewId : IComparable<AuditViewId>, IEquatable<AuditViewId>
    {
        public Guid Value { get; }
        public AuditViewId(Guid value) => Value = value;
        /// <summary>
        /// Empty and default(AuditViewId) are equal, since a default struct holds Guid.Empty.
        /// </summary>
        public static readonly AuditViewId Empty = new (Guid.Empty);
        public static AuditViewId New() => new (Guid.NewGuid());
        public bool Equals(AuditViewId other) => Value.Equals(other.Value);
        /// <summary>
        /// Equality through object holds only for another boxed AuditViewId, never for a bare Guid
        /// of the same value.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, AuditViewId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(AuditViewId a, AuditViewId b) => a.Equals(b);
        public static bool operator !=(AuditViewId a, AuditViewId b) => !(a == b);
        /// <summary>
        /// Sorting uses Guid.CompareTo, so ids made by New do not come out in creation order.
        /// </summary>
        public int CompareTo(AuditViewId other) => Value.CompareTo(other.Value);

        private class AuditViewIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Accepts a Guid, or a non-empty string that Guid.TryParse reads. An empty or
                // malformed string falls to the base TypeConverter, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new AuditViewId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new AuditViewId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Converts only an AuditViewId, and only to Guid or its string form; any other
                // case is handed to the base converter.
                return value is AuditViewId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class AuditViewIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(AuditViewId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((AuditViewId)value);
                // Serializes just the inner Guid, so the output is a GUID string and not a wrapper
                // object.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading through Guid? turns a JSON null into a null result instead of an
                // exception.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new AuditViewId(id.Value);
            }
        }

        private class AuditViewIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<AuditViewId>
        {
            /// <summary>
            /// The token must be a GUID string: Guid.Parse throws on a malformed value, and a JSON
            /// null gives a null string that it also rejects.
            /// </summary>
            public override AuditViewId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Emits the Guid as a JSON string, the form Read expects.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, AuditViewId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
