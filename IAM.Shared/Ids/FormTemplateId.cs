/*
 * Wraps a Guid as a form template id in its own readonly struct, so it cannot be passed where
 * another Guid-based id is expected. It still compares, hashes, sorts and prints exactly as the
 * wrapped Guid. Three nested converters, chosen by the attributes, handle TypeDescriptor string
 * and Guid conversion and both JSON libraries, each writing the Guid alone. They hold no state.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Newtonsoft.Json and System.Text.Json each only see their own JsonConverter attribute, so
    /// both are kept.
    /// </summary>
    [JsonConverter(typeof(FormTemplateIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FormTemplateIdSystemTextJsonConverter))]
    [TypeConverter(typeof(FormTemplateIdTypeConverter))]
    public readonly struct FormTemplateId : IComparable<FormTemplateId>, IEquatable<FormTemplateId>
    {
        public Guid Value { get; }
        public FormTemplateId(Guid value) => Value = value;
        /// <summary>
        /// The same value as default(FormTemplateId), since a default struct contains Guid.Empty.
        /// </summary>
        public static readonly FormTemplateId Empty = new (Guid.Empty);
        public static FormTemplateId New() => new (Guid.NewGuid());
        public bool Equals(FormTemplateId other) => Value.Equals(other.Value);
        /// <summary>
        /// Returns true only for a boxed FormTemplateId with an equal Guid. A raw Guid or another
        /// id type is unequal even when the values match.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, FormTemplateId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(FormTemplateId a, FormTemplateId b) => a.Equals(b);
        public static bool operator !=(FormTemplateId a, FormTemplateId b) => !(a == b);
        public int CompareTo(FormTemplateId other) => Value.CompareTo(other.Value);

        private class FormTemplateIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            /// <summary>
            /// A Guid is wrapped as is, and a string only when it is non-empty and a valid Guid.
            /// Everything else, for example "" or "abc", is sent to the base converter and
            /// rejected.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new FormTemplateId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new FormTemplateId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// Here sourceType is actually the destination type being queried.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is FormTemplateId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class FormTemplateIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(FormTemplateId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((FormTemplateId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A nullable Guid read lets a JSON null give null, while a Guid string is wrapped.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new FormTemplateId(id.Value);
            }
        }

        private class FormTemplateIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<FormTemplateId>
        {
            /// <summary>
            /// Expects a Guid string. A null token reaches Guid.Parse as null and a number token
            /// makes GetString throw, so a missing value fails loudly rather than becoming Empty.
            /// </summary>
            public override FormTemplateId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FormTemplateId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
