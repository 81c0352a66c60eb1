/*
 * Keeps email template ids in their own readonly struct around a Guid, which stops them being
 * swapped with other Guid ids while still comparing, hashing and printing as that Guid. Three
 * nested converters, attached by attributes, handle string and Guid conversion for TypeDescriptor
 * and serialization for Newtonsoft.Json and System.Text.Json. They share no state, and each JSON
 * converter writes the Guid as a plain value.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Both JSON libraries ignore each other's attribute, so each needs its own to see the id as a
    /// bare Guid.
    /// </summary>
    [JsonConverter(typeof(EmailTemplateIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(EmailTemplateIdSystemTextJsonConverter))]
    [TypeConverter(typeof(EmailTemplateIdTypeConverter))]
    public readonly struct EmailTemplateId : IComparable<EmailTemplateId>, IEquatable<EmailTemplateId>
    {
        public Guid Value { get; }
        public EmailTemplateId(Guid value) => Value = value;
        /// <summary>
        /// Identical to default(EmailTemplateId), since the default struct holds Guid.Empty.
        /// </summary>
        public static readonly EmailTemplateId Empty = new (Guid.Empty);
        public static EmailTemplateId New() => new (Guid.NewGuid());
        public bool Equals(EmailTemplateId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, EmailTemplateId a => Equals(a), _ => false };
        /// <summary>
        /// Hashes only the wrapped Guid, matching Equals. Two instances built from the same Guid
        /// therefore find the same dictionary entry.
        /// </summary>
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(EmailTemplateId a, EmailTemplateId b) => a.Equals(b);
        public static bool operator !=(EmailTemplateId a, EmailTemplateId b) => !(a == b);
        public int CompareTo(EmailTemplateId other) => Value.CompareTo(other.Value);

        private class EmailTemplateIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// Builds an id from a Guid, or from a string only when it is non-empty and
            /// Guid.TryParse succeeds. Other inputs, including "" and malformed text, go to the
            /// base converter, which rejects them.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new EmailTemplateId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new EmailTemplateId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            /// <summary>
            /// Converts only when the value is an EmailTemplateId and the target is Guid or string.
            /// Every other combination is delegated to the base converter.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is EmailTemplateId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class EmailTemplateIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(EmailTemplateId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((EmailTemplateId)value);
                // Serializing the Guid rather than the struct yields the Guid's ordinary JSON
                // string instead of an object.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new EmailTemplateId(id.Value);
            }
        }

        private class EmailTemplateIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<EmailTemplateId>
        {
            /// <summary>
            /// Only a JSON string holding a Guid is accepted. A null token leads Guid.Parse to
            /// throw, and a non-string token makes GetString throw.
            /// </summary>
            public override EmailTemplateId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, EmailTemplateId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
