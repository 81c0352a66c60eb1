/*
 * Wraps a Guid in its own ArchiveId value type, keeping Guid equality, hashing and ordering while
 * letting the compiler tell it apart from other Guid-based ids. Three nested converters carry it
 * through component-model conversion, Newtonsoft.Json and System.Text.Json. Each one writes or
 * reads only the inner Guid, so the JSON form is a plain Guid string. The Guid is the only state,
 * so default(ArchiveId) equals Empty.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(ArchiveIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ArchiveIdSystemTextJsonConverter))]
    [TypeConverter(typeof(ArchiveIdTypeConverter))]
    public readonly struct ArchiveId : IComparable<ArchiveId>, IEquatable<ArchiveId>
    {
        public Guid Value { get; }
        public ArchiveId(Guid value) => Value = value;
        public static readonly ArchiveId Empty = new (Guid.Empty);
        public static ArchiveId New() => new (Guid.NewGuid());
        public bool Equals(ArchiveId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed ArchiveId can match; null, or a boxed Guid holding the same value, gives
        /// false.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, ArchiveId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ArchiveId a, ArchiveId b) => a.Equals(b);
        public static bool operator !=(ArchiveId a, ArchiveId b) => !(a == b);
        public int CompareTo(ArchiveId other) => Value.CompareTo(other.Value);

        private class ArchiveIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid is wrapped directly. A string is wrapped only if it is non-empty and
                // Guid.TryParse accepts it, so "{A1B2C3D4-0000-4000-8000-0000000000AA}" yields an
                // id whose ToString is the lowercase form without braces. Null, empty or
                // unparsable input falls to the base converter, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new ArchiveId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new ArchiveId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is ArchiveId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class ArchiveIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(ArchiveId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((ArchiveId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading through Guid? lets a JSON null pass, and the method then returns null
                // instead of Empty.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new ArchiveId(id.Value);
            }
        }

        private class ArchiveIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<ArchiveId>
        {
            /// <summary>
            /// GetString needs a string or null token. A JSON null gives null, which Guid.Parse
            /// rejects with ArgumentNullException, and text that is not a Guid raises
            /// FormatException.
            /// </summary>
            public override ArchiveId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the hyphenated Guid string that Read parses back into an equal id.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ArchiveId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
