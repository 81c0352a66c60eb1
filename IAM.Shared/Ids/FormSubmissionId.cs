/*
 * Gives form submission ids their own readonly struct wrapping a Guid, so they cannot be confused
 * with other Guid ids while equality, hashing and ordering come from the Guid. Attributes attach
 * three nested, stateless converters. One handles TypeDescriptor conversion to and from Guid and
 * string, and two serialize the id for Newtonsoft.Json and System.Text.Json as a bare Guid.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each JSON library only reads its own attribute. Dropping one would make that library write
    /// the id as an object with a Value property.
    /// </summary>
    [JsonConverter(typeof(FormSubmissionIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FormSubmissionIdSystemTextJsonConverter))]
    [TypeConverter(typeof(FormSubmissionIdTypeConverter))]
    public readonly struct FormSubmissionId : IComparable<FormSubmissionId>, IEquatable<FormSubmissionId>
    {
        public Guid Value { get; }
        public FormSubmissionId(Guid value) => Value = value;
        /// <summary>
        /// A default FormSubmissionId holds the same Guid.Empty and so equals this field.
        /// </summary>
        public static readonly FormSubmissionId Empty = new (Guid.Empty);
        /// <summary>
        /// Each call wraps a fresh Guid.NewGuid value, unlike Empty or a default instance.
        /// </summary>
        public static FormSubmissionId New() => new (Guid.NewGuid());
        public bool Equals(FormSubmissionId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, FormSubmissionId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(FormSubmissionId a, FormSubmissionId b) => a.Equals(b);
        public static bool operator !=(FormSubmissionId a, FormSubmissionId b) => !(a == b);
        public int CompareTo(FormSubmissionId other) => Value.CompareTo(other.Value);

        private class FormSubmissionIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// Wraps a Guid directly, or a non-empty string that Guid.TryParse reads. An empty or
            /// malformed string is passed to the base converter, which rejects it, so it never
            /// silently becomes Empty.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new FormSubmissionId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new FormSubmissionId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            /// <summary>
            /// Gives the Guid or its default string form only for a FormSubmissionId value. Other
            /// values and target types are handled by the base converter.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is FormSubmissionId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class FormSubmissionIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(FormSubmissionId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((FormSubmissionId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Deserializing to Guid? turns a JSON null into a null result instead of a
                // conversion failure.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new FormSubmissionId(id.Value);
            }
        }

        private class FormSubmissionIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<FormSubmissionId>
        {
            /// <summary>
            /// GetString throws on a non-string token, and on a null token Guid.Parse receives null
            /// and throws, so the id must be a Guid string.
            /// </summary>
            public override FormSubmissionId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Writes the Guid in its hyphenated form as a JSON string, matching ToString.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FormSubmissionId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
