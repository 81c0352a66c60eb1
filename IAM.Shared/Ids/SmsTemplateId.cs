/*
 * Gives Guid-based SMS template ids their own type so they cannot be mixed up with other Guid ids,
 * while storage and transport still see a bare Guid. Equality, hashing, ordering and ToString all
 * pass straight through to Value, so two ids are equal exactly when their Guids are. Three private
 * nested converters map the id to and from a plain Guid or GUID string: one for
 * TypeDescriptor-based binding, one for Newtonsoft.Json and one for System.Text.Json. The
 * attributes on the struct wire them up, so no registration is needed elsewhere.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// These attributes are how each JSON library and TypeDescriptor find the private converters
    /// below; they need no outside registration because they are attached to the type itself.
    /// </summary>
    [JsonConverter(typeof(SmsTemplateIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(SmsTemplateIdSystemTextJsonConverter))]
    [TypeConverter(typeof(SmsTemplateIdTypeConverter))]
    public readonly struct SmsTemplateId : IComparable<SmsTemplateId>, IEquatable<SmsTemplateId>
    {
        public Guid Value { get; }
        public SmsTemplateId(Guid value) => Value = value;
        /// <summary>
        /// Empty holds Guid.Empty, the same value as default(SmsTemplateId), so an unassigned field
        /// compares equal to Empty.
        /// </summary>
        public static readonly SmsTemplateId Empty = new (Guid.Empty);
        /// <summary>
        /// Each call draws a fresh random Guid from Guid.NewGuid.
        /// </summary>
        public static SmsTemplateId New() => new (Guid.NewGuid());
        public bool Equals(SmsTemplateId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed SmsTemplateId can match; a boxed Guid with the same value is not equal.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, SmsTemplateId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(SmsTemplateId a, SmsTemplateId b) => a.Equals(b);
        public static bool operator !=(SmsTemplateId a, SmsTemplateId b) => !(a == b);
        public int CompareTo(SmsTemplateId other) => Value.CompareTo(other.Value);

        private class SmsTemplateIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Guid and string sources are added to whatever the base TypeConverter already
            /// accepts.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid is wrapped directly, and a string only when Guid.TryParse accepts it, so
                // a hyphenated 32-hex-digit string becomes an id while an empty or malformed one
                // drops to the base converter.
                return value switch
                {
                  (Guid g) => new SmsTemplateId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new SmsTemplateId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// Despite its name, sourceType is the target type being asked about.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Only an SmsTemplateId value takes the special paths: asking for Guid returns
                // Value, asking for string returns Value.ToString() in Guid's default hyphenated
                // form, and every other value or target goes to the base converter.
                return value is SmsTemplateId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class SmsTemplateIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(SmsTemplateId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((SmsTemplateId)value);
                // Serializing Value rather than the struct makes the id appear in JSON as a plain
                // GUID string, not an object.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading through Guid? lets a JSON null come back as null; a non-null token must
                // be readable by Newtonsoft as a Guid.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new SmsTemplateId(id.Value);
            }
        }

        private class SmsTemplateIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<SmsTemplateId>
        {
            /// <summary>
            /// The token must be a string that Guid.Parse accepts; anything else makes Guid.Parse
            /// throw.
            /// </summary>
            public override SmsTemplateId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// WriteStringValue(Guid) writes the same string form that Read parses, so values
            /// round-trip.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, SmsTemplateId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
