/*
 * Represents an email notification id as a readonly struct over a Guid, so it cannot be passed
 * where another kind of Guid id is expected. Equality, hash code, ordering and ToString all defer
 * to that Guid. The three nested converters, attached by attributes, handle TypeDescriptor string
 * and Guid conversion and both JSON libraries, and in each case they write just the Guid.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each serializer honours only its own JsonConverter attribute, so both are required for the
    /// bare-Guid form in both libraries.
    /// </summary>
    [JsonConverter(typeof(EmailNotificationIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(EmailNotificationIdSystemTextJsonConverter))]
    [TypeConverter(typeof(EmailNotificationIdTypeConverter))]
    public readonly struct EmailNotificationId : IComparable<EmailNotificationId>, IEquatable<EmailNotificationId>
    {
        public Guid Value { get; }
        public EmailNotificationId(Guid value) => Value = value;
        /// <summary>
        /// Holds Guid.Empty, the same value a default or uninitialised EmailNotificationId has.
        /// </summary>
        public static readonly EmailNotificationId Empty = new (Guid.Empty);
        public static EmailNotificationId New() => new (Guid.NewGuid());
        public bool Equals(EmailNotificationId other) => Value.Equals(other.Value);
        /// <summary>
        /// The type pattern matches only a boxed EmailNotificationId. Null, a raw Guid or another
        /// id struct returns false even with an identical Guid.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, EmailNotificationId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        /// <summary>
        /// Prints the Guid in its default hyphenated 36-character form, the same text that
        /// ConvertTo(string) and the System.Text.Json writer emit.
        /// </summary>
        public override string ToString() => Value.ToString();
        public static bool operator ==(EmailNotificationId a, EmailNotificationId b) => a.Equals(b);
        public static bool operator !=(EmailNotificationId a, EmailNotificationId b) => !(a == b);
        public int CompareTo(EmailNotificationId other) => Value.CompareTo(other.Value);

        private class EmailNotificationIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// A Guid or a parseable non-empty string becomes an id. An empty or unparseable string
            /// is not mapped to Empty; it falls to the base converter, which refuses it.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new EmailNotificationId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new EmailNotificationId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// The parameter named sourceType is really the target type of the conversion.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is EmailNotificationId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class EmailNotificationIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(EmailNotificationId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((EmailNotificationId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading as a nullable Guid lets a JSON null return null, while a JSON Guid
                // string is wrapped.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new EmailNotificationId(id.Value);
            }
        }

        private class EmailNotificationIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<EmailNotificationId>
        {
            /// <summary>
            /// Needs a JSON string token. Null reaches Guid.Parse and a number makes GetString
            /// throw, so neither silently becomes Empty.
            /// </summary>
            public override EmailNotificationId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, EmailNotificationId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
