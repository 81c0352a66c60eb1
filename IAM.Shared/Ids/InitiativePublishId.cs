/*
 * Wraps a Guid as its own id type, and takes equality, hashing, ordering and text from the wrapped
 * Guid. Three nested converters map it to and from Guid or string: one for TypeConverter-based
 * binding, one for Newtonsoft.Json and one for System.Text.Json. Both JSON converters write the
 * bare GUID string rather than an object with a Value property.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Each framework reads only its own attribute, so any change to the JSON shape has to be made
    /// in both nested JSON converters.
    /// </summary>
    [JsonConverter(typeof(InitiativePublishIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(InitiativePublishIdSystemTextJsonConverter))]
    [TypeConverter(typeof(InitiativePublishIdTypeConverter))]
    public readonly struct InitiativePublishId : IComparable<InitiativePublishId>, IEquatable<InitiativePublishId>
    {
        public Guid Value { get; }
        public InitiativePublishId(Guid value) => Value = value;
        /// <summary>
        /// Equal to default(InitiativePublishId), because an unset struct also holds Guid.Empty.
        /// </summary>
        public static readonly InitiativePublishId Empty = new (Guid.Empty);
        public static InitiativePublishId New() => new (Guid.NewGuid());
        public bool Equals(InitiativePublishId other) => Value.Equals(other.Value);
        /// <summary>
        /// Only a boxed InitiativePublishId can match. A boxed Guid with the same value returns
        /// false.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, InitiativePublishId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(InitiativePublishId a, InitiativePublishId b) => a.Equals(b);
        public static bool operator !=(InitiativePublishId a, InitiativePublishId b) => !(a == b);
        /// <summary>
        /// Uses Guid ordering, so ids made by New are random and do not sort in the order they were
        /// created.
        /// </summary>
        public int CompareTo(InitiativePublishId other) => Value.CompareTo(other.Value);

        private class InitiativePublishIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // A Guid is wrapped as it is, and a string only when Guid.TryParse accepts it.
                // Null, "" or "abc" fall through to the base converter, which throws
                // NotSupportedException.
                return value switch
                {
                  (Guid g) => new InitiativePublishId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new InitiativePublishId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Handles only this id going to Guid, or to string using the Guid's ToString form;
                // every other pair goes to the base converter.
                return value is InitiativePublishId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class InitiativePublishIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(InitiativePublishId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((InitiativePublishId)value);
                serializer.Serialize(writer, id.Value);
            }
            /// <summary>
            /// Reads a nullable Guid, so a JSON null comes back as null instead of throwing, and
            /// any GUID value becomes a new id.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new InitiativePublishId(id.Value);
            }
        }

        private class InitiativePublishIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<InitiativePublishId>
        {
            /// <summary>
            /// GetString throws for a token that is not a string, and Guid.Parse throws for a null
            /// token or for text that is not a GUID.
            /// </summary>
            public override InitiativePublishId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, InitiativePublishId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
