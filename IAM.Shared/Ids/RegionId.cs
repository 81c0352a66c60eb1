/*
 * Gives a Guid a typed wrapper: equality, hash, order and text all come from the Guid. Nested
 * converters map the wrapper to and from Guid and GUID strings for TypeConverter-based binding,
 * Newtonsoft.Json and System.Text.Json. Neither JSON converter adds an object around the value.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each JSON library reads only its own attribute, so keeping both converters on one format is
    /// a manual job.
    /// </summary>
    [JsonConverter(typeof(RegionIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(RegionIdSystemTextJsonConverter))]
    [TypeConverter(typeof(RegionIdTypeConverter))]
    public readonly struct RegionId : IComparable<RegionId>, IEquatable<RegionId>
    {
        public Guid Value { get; }
        public RegionId(Guid value) => Value = value;
        /// <summary>
        /// Equal to default(RegionId), since an unset struct holds Guid.Empty as well.
        /// </summary>
        public static readonly RegionId Empty = new (Guid.Empty);
        public static RegionId New() => new (Guid.NewGuid());
        public bool Equals(RegionId other) => Value.Equals(other.Value);
        /// <summary>
        /// Never true for a boxed Guid, even with a matching value; only a boxed RegionId can
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, RegionId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(RegionId a, RegionId b) => a.Equals(b);
        public static bool operator !=(RegionId a, RegionId b) => !(a == b);
        /// <summary>
        /// Uses Guid ordering, so random ids from New do not sort by creation time.
        /// </summary>
        public int CompareTo(RegionId other) => Value.CompareTo(other.Value);

        private class RegionIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Accepts a Guid, or a string that Guid.TryParse parses. Null, "" or "abc" go to
                // the base converter, which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new RegionId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new RegionId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Converts a RegionId to its Guid or to the Guid's ToString text; other values or
                // targets are passed to the base converter.
                return value is RegionId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class RegionIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(RegionId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((RegionId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A JSON null deserializes to a null Guid? and is returned as null, not as an id.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new RegionId(id.Value);
            }
        }

        private class RegionIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<RegionId>
        {
            /// <summary>
            /// GetString throws for non-string tokens, and Guid.Parse throws for a null token or
            /// for non-GUID text.
            /// </summary>
            public override RegionId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, RegionId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
