/*
 * Makes CityId a struct of its own around a Guid, so it is a separate type from other ids while
 * comparing, hashing and printing by that Guid. Its three converters let it move as a bare Guid: a
 * TypeConverter for Guid and string values, and Newtonsoft.Json and System.Text.Json converters
 * that write only the GUID, not an object with a Value field.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(CityIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(CityIdSystemTextJsonConverter))]
    [TypeConverter(typeof(CityIdTypeConverter))]
    public readonly struct CityId : IComparable<CityId>, IEquatable<CityId>
    {
        public Guid Value { get; }
        public CityId(Guid value) => Value = value;
        /// <summary>
        /// CityId.Empty equals default(CityId), since both hold Guid.Empty.
        /// </summary>
        public static readonly CityId Empty = new (Guid.Empty);
        public static CityId New() => new (Guid.NewGuid());
        public bool Equals(CityId other) => Value.Equals(other.Value);
        /// <summary>
        /// A boxed CityId is the only object that can compare equal; a Guid with the same value
        /// does not.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, CityId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(CityId a, CityId b) => a.Equals(b);
        public static bool operator !=(CityId a, CityId b) => !(a == b);
        /// <summary>
        /// Follows Guid.CompareTo, so the order of ids made by New says nothing about when they
        /// were created.
        /// </summary>
        public int CompareTo(CityId other) => Value.CompareTo(other.Value);

        private class CityIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid, or a non-empty string that parses as one, yields a CityId. Empty or
                // malformed text falls to the base TypeConverter, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new CityId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new CityId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Handles only a CityId bound for Guid or string; every other pairing goes to the
                // base converter.
                return value is CityId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class CityIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(CityId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((CityId)value);
                // Serializes only the inner Guid, giving a plain GUID string in the JSON.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading through Guid? lets a JSON null come back as null rather than throwing.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new CityId(id.Value);
            }
        }

        private class CityIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<CityId>
        {
            /// <summary>
            /// The reader must hold a GUID string: Guid.Parse throws on a malformed value, and a
            /// JSON null gives a null string that it also rejects.
            /// </summary>
            public override CityId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid as a JSON string, the form Read parses.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, CityId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
