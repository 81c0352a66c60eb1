/*
 * Turns a Guid into a ProjectTypeId value type whose value semantics come entirely from the Guid
 * it holds. New creates a random id, and Empty wraps Guid.Empty. Besides construction, the struct
 * only compares, hashes and formats its Guid. Its three nested converters handle component-model
 * conversion via Guid or string, and JSON reading and writing for Newtonsoft.Json and
 * System.Text.Json, all using the Guid's string form.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(ProjectTypeIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ProjectTypeIdSystemTextJsonConverter))]
    [TypeConverter(typeof(ProjectTypeIdTypeConverter))]
    public readonly struct ProjectTypeId : IComparable<ProjectTypeId>, IEquatable<ProjectTypeId>
    {
        public Guid Value { get; }
        public ProjectTypeId(Guid value) => Value = value;
        public static readonly ProjectTypeId Empty = new (Guid.Empty);
        /// <summary>
        /// Each call wraps a fresh Guid.NewGuid value, so two calls give unequal ids in practice.
        /// Use Empty or the constructor when a fixed value is needed.
        /// </summary>
        public static ProjectTypeId New() => new (Guid.NewGuid());
        public bool Equals(ProjectTypeId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, ProjectTypeId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ProjectTypeId a, ProjectTypeId b) => a.Equals(b);
        public static bool operator !=(ProjectTypeId a, ProjectTypeId b) => !(a == b);
        /// <summary>
        /// Ordering is that of Guid.CompareTo on the wrapped values, so ids sort exactly as their
        /// Guids would.
        /// </summary>
        public int CompareTo(ProjectTypeId other) => Value.CompareTo(other.Value);

        private class ProjectTypeIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // The emptiness test comes before TryParse, so an empty string skips parsing and,
                // like unparsable text, reaches the base converter's exception.
                return value switch
                {
                  (Guid g) => new ProjectTypeId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new ProjectTypeId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // For a ProjectTypeId and a Guid target, the wrapped Guid is returned as an
                // object. For a string target, Value.ToString gives the hyphenated lowercase form.
                // Every other combination defers to the base implementation.
                return value is ProjectTypeId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class ProjectTypeIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(ProjectTypeId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // The cast unboxes the value to reach the inner Guid, which the serializer then
                // writes as a JSON string.
                var id = ((ProjectTypeId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new ProjectTypeId(id.Value);
            }
        }

        private class ProjectTypeIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<ProjectTypeId>
        {
            /// <summary>
            /// Parses the token text strictly. A string that is not a Guid throws FormatException,
            /// and a non-string token makes GetString throw InvalidOperationException.
            /// </summary>
            public override ProjectTypeId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ProjectTypeId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
