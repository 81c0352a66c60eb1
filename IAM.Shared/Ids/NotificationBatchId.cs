/*
 * Keeps a Guid inside a dedicated id struct, so these ids cannot be passed where a raw Guid or
 * another id type is expected. Comparison, equality, hashing and text all use the wrapped Guid.
 * Nested converters carry the id across TypeConverter binding, Newtonsoft.Json and
 * System.Text.Json, each as a Guid or a GUID string and never as an object.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each of these three attributes routes one framework to its own nested converter, so a change
    /// of format must be made in each one.
    /// </summary>
    [JsonConverter(typeof(NotificationBatchIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(NotificationBatchIdSystemTextJsonConverter))]
    [TypeConverter(typeof(NotificationBatchIdTypeConverter))]
    public readonly struct NotificationBatchId : IComparable<NotificationBatchId>, IEquatable<NotificationBatchId>
    {
        public Guid Value { get; }
        public NotificationBatchId(Guid value) => Value = value;
        /// <summary>
        /// Matches default(NotificationBatchId), since a zeroed struct already wraps Guid.Empty.
        /// </summary>
        public static readonly NotificationBatchId Empty = new (Guid.Empty);
        public static NotificationBatchId New() => new (Guid.NewGuid());
        public bool Equals(NotificationBatchId other) => Value.Equals(other.Value);
        /// <summary>
        /// A boxed Guid or another id type is never equal here, even with the same Guid inside.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, NotificationBatchId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(NotificationBatchId a, NotificationBatchId b) => a.Equals(b);
        public static bool operator !=(NotificationBatchId a, NotificationBatchId b) => !(a == b);
        public int CompareTo(NotificationBatchId other) => Value.CompareTo(other.Value);

        private class NotificationBatchIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Says yes to any string up front; whether it really parses is only found out in
            /// ConvertFrom.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Strings reach TryParse only when they are not null or empty. An unparsable value
                // such as "abc" goes to the base converter, which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new NotificationBatchId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new NotificationBatchId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Only a NotificationBatchId going to Guid or to string is handled, with the
                // string taken from the Guid's ToString; everything else goes to the base
                // converter.
                return value is NotificationBatchId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class NotificationBatchIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(NotificationBatchId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((NotificationBatchId)value);
                // Serializes the Guid rather than the struct, so the JSON holds a plain GUID
                // string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Reading a nullable Guid turns a JSON null into a null result rather than an
                // error.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new NotificationBatchId(id.Value);
            }
        }

        private class NotificationBatchIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<NotificationBatchId>
        {
            /// <summary>
            /// A token that is not a string makes GetString throw, and a null token or non-GUID
            /// text makes Guid.Parse throw.
            /// </summary>
            public override NotificationBatchId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, NotificationBatchId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
