/*
 * Gives email group ids a dedicated struct around a Guid, so the compiler keeps them apart from
 * other Guid-based ids while comparisons and hashing use the Guid alone. Nested converters,
 * selected by the attributes, let the id appear as a plain Guid in TypeDescriptor conversions, in
 * Newtonsoft.Json and in System.Text.Json. The converters hold no state and only translate between
 * the struct and its Guid.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Two JSON attributes are needed because Newtonsoft.Json and System.Text.Json each look only
    /// for their own. Removing one would make that library emit an object with a Value property.
    /// </summary>
    [JsonConverter(typeof(EmailGroupIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(EmailGroupIdSystemTextJsonConverter))]
    [TypeConverter(typeof(EmailGroupIdTypeConverter))]
    public readonly struct EmailGroupId : IComparable<EmailGroupId>, IEquatable<EmailGroupId>
    {
        public Guid Value { get; }
        public EmailGroupId(Guid value) => Value = value;
        /// <summary>
        /// A default EmailGroupId also holds Guid.Empty, so it compares equal to Empty.
        /// </summary>
        public static readonly EmailGroupId Empty = new (Guid.Empty);
        public static EmailGroupId New() => new (Guid.NewGuid());
        public bool Equals(EmailGroupId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, EmailGroupId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(EmailGroupId a, EmailGroupId b) => a.Equals(b);
        public static bool operator !=(EmailGroupId a, EmailGroupId b) => !(a == b);
        /// <summary>
        /// Follows Guid.CompareTo, so it returns 0 exactly when Equals is true and sorts ids the
        /// same way their Guids sort.
        /// </summary>
        public int CompareTo(EmailGroupId other) => Value.CompareTo(other.Value);

        private class EmailGroupIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// Accepts a Guid, or a non-empty string that Guid.TryParse can read. Any other input,
            /// such as "" or "not-a-guid", falls through to the base converter and is rejected
            /// there instead of producing Empty.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new EmailGroupId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new EmailGroupId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            /// <summary>
            /// Only an EmailGroupId value is turned into a Guid or its string. Any other value or
            /// target type is left to the base converter.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is EmailGroupId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class EmailGroupIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(EmailGroupId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((EmailGroupId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Deserializing to Guid? means a JSON null yields null rather than an exception.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new EmailGroupId(id.Value);
            }
        }

        private class EmailGroupIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<EmailGroupId>
        {
            /// <summary>
            /// GetString requires a string or null token. A null token passes null to Guid.Parse,
            /// which throws, so the id must always be present as text.
            /// </summary>
            public override EmailGroupId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, EmailGroupId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
