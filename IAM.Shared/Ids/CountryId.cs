/*
 * Holds a country id as a Guid inside its own struct, delegating equality, hashing, ordering and
 * text to that Guid. Nested converters let CountryId travel as a bare Guid: a TypeConverter for
 * Guid and string values, plus Newtonsoft.Json and System.Text.Json converters that write just the
 * GUID, not an object with a Value field.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(CountryIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(CountryIdSystemTextJsonConverter))]
    [TypeConverter(typeof(CountryIdTypeConverter))]
    public readonly struct CountryId : IComparable<CountryId>, IEquatable<CountryId>
    {
        public Guid Value { get; }
        public CountryId(Guid value) => Value = value;
        /// <summary>
        /// Empty is the same value as default(CountryId), since both carry Guid.Empty.
        /// </summary>
        public static readonly CountryId Empty = new (Guid.Empty);
        public static CountryId New() => new (Guid.NewGuid());
        public bool Equals(CountryId other) => Value.Equals(other.Value);
        /// <summary>
        /// Equal only to another boxed CountryId; a bare Guid of the same value compares unequal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, CountryId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(CountryId a, CountryId b) => a.Equals(b);
        public static bool operator !=(CountryId a, CountryId b) => !(a == b);
        /// <summary>
        /// Ordering is Guid ordering, so ids made by New are not sorted by when they were created.
        /// </summary>
        public int CompareTo(CountryId other) => Value.CompareTo(other.Value);

        private class CountryIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid, or a non-empty string that Guid.TryParse accepts, becomes a CountryId.
                // An empty or malformed string goes to the base TypeConverter, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new CountryId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new CountryId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Converts a CountryId only to Guid or to its string form; any other value or
                // target goes to the base converter.
                return value is CountryId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class CountryIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(CountryId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((CountryId)value);
                // Serializes the inner Guid alone, so the JSON value is a GUID string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading through Guid? makes a JSON null come back as null instead of an
                // exception.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new CountryId(id.Value);
            }
        }

        private class CountryIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<CountryId>
        {
            /// <summary>
            /// Requires a GUID string: Guid.Parse throws on a malformed value, and a JSON null
            /// gives a null string that it also rejects.
            /// </summary>
            public override CountryId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid as a JSON string, matching what Read parses.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, CountryId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
