/*
 * Turns a Guid into a typed id whose equality, hashing, CompareTo and ToString all defer to the
 * wrapped Guid. The id is converted in three places: to and from Guid or string through a
 * TypeConverter, and to and from a bare JSON GUID string through Newtonsoft.Json and through
 * System.Text.Json.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Newtonsoft.Json and System.Text.Json each pick up only their own attribute, so both JSON
    /// converters need matching edits.
    /// </summary>
    [JsonConverter(typeof(NationalityIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(NationalityIdSystemTextJsonConverter))]
    [TypeConverter(typeof(NationalityIdTypeConverter))]
    public readonly struct NationalityId : IComparable<NationalityId>, IEquatable<NationalityId>
    {
        public Guid Value { get; }
        public NationalityId(Guid value) => Value = value;
        /// <summary>
        /// Same value as default(NationalityId), because an uninitialised struct also holds
        /// Guid.Empty.
        /// </summary>
        public static readonly NationalityId Empty = new (Guid.Empty);
        public static NationalityId New() => new (Guid.NewGuid());
        public bool Equals(NationalityId other) => Value.Equals(other.Value);
        /// <summary>
        /// Returns false for a boxed Guid even if the values match; only a boxed NationalityId can
        /// be equal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, NationalityId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(NationalityId a, NationalityId b) => a.Equals(b);
        public static bool operator !=(NationalityId a, NationalityId b) => !(a == b);
        /// <summary>
        /// Orders by Guid comparison, so ids from New, which are random, do not follow creation
        /// order.
        /// </summary>
        public int CompareTo(NationalityId other) => Value.CompareTo(other.Value);

        private class NationalityIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Takes a Guid directly, or a string that Guid.TryParse accepts. Null, "" and text
                // such as "abc" reach the base converter, which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new NationalityId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new NationalityId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // A NationalityId becomes its Guid or the Guid's ToString text; any other value or
                // target type is passed to the base converter.
                return value is NationalityId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class NationalityIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(NationalityId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((NationalityId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Deserializing to Guid? lets a JSON null return null instead of throwing.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new NationalityId(id.Value);
            }
        }

        private class NationalityIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<NationalityId>
        {
            /// <summary>
            /// GetString throws on a non-string token, and Guid.Parse throws on a null token or on
            /// text that is not a GUID.
            /// </summary>
            public override NationalityId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the same GUID string that the Newtonsoft converter writes, so either
            /// serializer can read the other's output.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, NationalityId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
