/*
 * Holds a Guid in a separate id struct, keeping these ids apart from raw Guids and other id types.
 * Equality, hash, order and text all come from the Guid. Nested converters handle TypeConverter
 * binding, Newtonsoft.Json and System.Text.Json, each using a Guid or a plain GUID string.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each attribute is read only by its own framework, so both JSON converters must be edited
    /// together to keep one format.
    /// </summary>
    [JsonConverter(typeof(SmsGroupIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(SmsGroupIdSystemTextJsonConverter))]
    [TypeConverter(typeof(SmsGroupIdTypeConverter))]
    public readonly struct SmsGroupId : IComparable<SmsGroupId>, IEquatable<SmsGroupId>
    {
        public Guid Value { get; }
        public SmsGroupId(Guid value) => Value = value;
        /// <summary>
        /// Equal to default(SmsGroupId), because an uninitialised struct also wraps Guid.Empty.
        /// </summary>
        public static readonly SmsGroupId Empty = new (Guid.Empty);
        public static SmsGroupId New() => new (Guid.NewGuid());
        public bool Equals(SmsGroupId other) => Value.Equals(other.Value);
        /// <summary>
        /// A boxed Guid never matches, even when its value is the same; only a boxed SmsGroupId
        /// can.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, SmsGroupId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(SmsGroupId a, SmsGroupId b) => a.Equals(b);
        public static bool operator !=(SmsGroupId a, SmsGroupId b) => !(a == b);
        /// <summary>
        /// Orders by Guid value, so random ids from New do not sort by creation time.
        /// </summary>
        public int CompareTo(SmsGroupId other) => Value.CompareTo(other.Value);

        private class SmsGroupIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Wraps a Guid directly, or a non-empty string that Guid.TryParse accepts. Null,
                // "" and "abc" reach the base converter, which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new SmsGroupId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new SmsGroupId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Gives the Guid, or its ToString text, for a SmsGroupId; anything else is handled
                // by the base converter.
                return value is SmsGroupId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class SmsGroupIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(SmsGroupId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((SmsGroupId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading into Guid? lets a JSON null give a null result rather than an exception.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new SmsGroupId(id.Value);
            }
        }

        private class SmsGroupIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<SmsGroupId>
        {
            /// <summary>
            /// GetString throws for a non-string token, and Guid.Parse throws for a null token or
            /// for text that is not a GUID.
            /// </summary>
            public override SmsGroupId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the same GUID string as the Newtonsoft converter, so output from either
            /// library reads back under the other.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, SmsGroupId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
