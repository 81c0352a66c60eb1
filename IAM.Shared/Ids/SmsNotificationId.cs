/*
 * Gives a Guid its own typed wrapper so it cannot be confused with raw Guids or other ids, and
 * takes equality, hashing, ordering and text from that Guid. Nested converters map the wrapper to
 * and from Guid and GUID text for TypeConverter-based binding, Newtonsoft.Json and
 * System.Text.Json. Both JSON forms are the bare GUID string.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Newtonsoft.Json and System.Text.Json each honour only their own attribute, so a format
    /// change has to be made in both converters.
    /// </summary>
    [JsonConverter(typeof(SmsNotificationIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(SmsNotificationIdSystemTextJsonConverter))]
    [TypeConverter(typeof(SmsNotificationIdTypeConverter))]
    public readonly struct SmsNotificationId : IComparable<SmsNotificationId>, IEquatable<SmsNotificationId>
    {
        public Guid Value { get; }
        public SmsNotificationId(Guid value) => Value = value;
        /// <summary>
        /// Same as default(SmsNotificationId), since an unset struct also carries Guid.Empty.
        /// </summary>
        public static readonly SmsNotificationId Empty = new (Guid.Empty);
        public static SmsNotificationId New() => new (Guid.NewGuid());
        public bool Equals(SmsNotificationId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed SmsNotificationId can be equal; a boxed Guid or another id type with the
        /// same value returns false.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, SmsNotificationId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(SmsNotificationId a, SmsNotificationId b) => a.Equals(b);
        public static bool operator !=(SmsNotificationId a, SmsNotificationId b) => !(a == b);
        public int CompareTo(SmsNotificationId other) => Value.CompareTo(other.Value);

        private class SmsNotificationIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Answers yes for strings before parsing them, so bad text fails later, in
            /// ConvertFrom.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Null or empty strings skip TryParse, and unparsable text such as "abc" fails it;
                // either way the base converter is used, and it throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new SmsNotificationId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new SmsNotificationId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Converts a SmsNotificationId to its Guid or to the Guid's ToString text; other
                // values and targets are passed to the base converter.
                return value is SmsNotificationId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class SmsNotificationIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(SmsNotificationId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((SmsNotificationId)value);
                // Serializes just the Guid, so the JSON holds a plain GUID string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A JSON null becomes a null Guid? and is returned as null, not as an id.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new SmsNotificationId(id.Value);
            }
        }

        private class SmsNotificationIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<SmsNotificationId>
        {
            /// <summary>
            /// A non-string token makes GetString throw, and Guid.Parse throws for a null token or
            /// for text that is not a GUID.
            /// </summary>
            public override SmsNotificationId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, SmsNotificationId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
