/*
 * Packs a single Guid into a ReligionId struct that behaves like the Guid for equality, hashing,
 * ordering and ToString but is its own type. Conversion in and out is done by three nested
 * converters attached through attributes. One handles TypeDescriptor-style Guid and string
 * conversion, and one each serves Newtonsoft.Json and System.Text.Json; all of them read and write
 * just the Guid.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(ReligionIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ReligionIdSystemTextJsonConverter))]
    [TypeConverter(typeof(ReligionIdTypeConverter))]
    public readonly struct ReligionId : IComparable<ReligionId>, IEquatable<ReligionId>
    {
        /// <summary>
        /// The getter-only property is set once in the constructor, and as a readonly struct the id
        /// cannot change after creation.
        /// </summary>
        public Guid Value { get; }
        public ReligionId(Guid value) => Value = value;
        public static readonly ReligionId Empty = new (Guid.Empty);
        public static ReligionId New() => new (Guid.NewGuid());
        public bool Equals(ReligionId other) => Value.Equals(other.Value);
        /// <summary>
        /// The pattern rejects null first. A non-null object of another type, including a Guid with
        /// the same value, falls to the discard and is unequal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, ReligionId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ReligionId a, ReligionId b) => a.Equals(b);
        public static bool operator !=(ReligionId a, ReligionId b) => !(a == b);
        public int CompareTo(ReligionId other) => Value.CompareTo(other.Value);

        private class ReligionIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Example: passing a Guid g gives new ReligionId(g), while passing "not-a-guid"
                // fails TryParse and goes to base.ConvertFrom. That throws NotSupportedException,
                // so callers get an exception rather than Empty.
                return value switch
                {
                  (Guid g) => new ReligionId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new ReligionId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Only this struct is unwrapped. A null value or another type goes straight to
                // base.ConvertTo, as does any target other than Guid or string.
                return value is ReligionId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class ReligionIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(ReligionId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((ReligionId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var id = serializer.Deserialize<Guid?>(reader);
                // A JSON null returns null instead of an id, and a Guid string is wrapped as it
                // is.
                return id == null ? null : new ReligionId(id.Value);
            }
        }

        private class ReligionIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<ReligionId>
        {
            public override ReligionId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// The output is the Guid's string form, the same text Read parses back.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ReligionId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
