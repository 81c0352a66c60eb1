/*
 * Wraps a Guid in a dedicated id type whose equality, hashing, CompareTo and ToString delegate to
 * that Guid. Nested converters let TypeConverter lookups, Newtonsoft.Json and System.Text.Json
 * move between the id and a Guid or GUID string. Both JSON converters emit the bare GUID, not an
 * object.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Newtonsoft.Json and System.Text.Json each follow only their own attribute here, so both
    /// converters must agree on the written text.
    /// </summary>
    [JsonConverter(typeof(RelationTypeIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(RelationTypeIdSystemTextJsonConverter))]
    [TypeConverter(typeof(RelationTypeIdTypeConverter))]
    public readonly struct RelationTypeId : IComparable<RelationTypeId>, IEquatable<RelationTypeId>
    {
        public Guid Value { get; }
        public RelationTypeId(Guid value) => Value = value;
        /// <summary>
        /// Holds the same value as default(RelationTypeId): a zeroed struct wraps Guid.Empty too.
        /// </summary>
        public static readonly RelationTypeId Empty = new (Guid.Empty);
        public static RelationTypeId New() => new (Guid.NewGuid());
        public bool Equals(RelationTypeId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed RelationTypeId can be equal; a boxed Guid with the same value is not.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, RelationTypeId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(RelationTypeId a, RelationTypeId b) => a.Equals(b);
        public static bool operator !=(RelationTypeId a, RelationTypeId b) => !(a == b);
        public int CompareTo(RelationTypeId other) => Value.CompareTo(other.Value);

        private class RelationTypeIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Answers yes for every string, before any parsing is tried; bad text only fails in
            /// ConvertFrom.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Null or empty strings skip parsing, and unparsable strings like "abc" fail
                // TryParse; both fall to the base converter, which throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new RelationTypeId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new RelationTypeId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Handles a RelationTypeId going to Guid, or to string through the Guid's
                // ToString; all other cases go to the base converter.
                return value is RelationTypeId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class RelationTypeIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(RelationTypeId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((RelationTypeId)value);
                // Writes only the inner Guid, so the JSON is a GUID string with no Value property.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A Guid? target returns a JSON null as null instead of throwing.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new RelationTypeId(id.Value);
            }
        }

        private class RelationTypeIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<RelationTypeId>
        {
            /// <summary>
            /// GetString throws on a non-string token, and Guid.Parse throws on a null token or
            /// text that is not a GUID.
            /// </summary>
            public override RelationTypeId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, RelationTypeId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
