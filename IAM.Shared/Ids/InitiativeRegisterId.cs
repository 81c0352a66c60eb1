/*
 * Gives a Guid its own struct type, so these ids stay apart from raw Guids and other id types.
 * Equality, hash, order and text all come from the one wrapped Guid. Nested converters let
 * TypeConverter lookups, Newtonsoft.Json and System.Text.Json turn the id into a Guid or GUID
 * string and back, with no wrapping object in JSON.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// The Newtonsoft attribute and the System.Text.Json attribute each select a separate
    /// converter, and both must keep writing the same GUID text.
    /// </summary>
    [JsonConverter(typeof(InitiativeRegisterIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(InitiativeRegisterIdSystemTextJsonConverter))]
    [TypeConverter(typeof(InitiativeRegisterIdTypeConverter))]
    public readonly struct InitiativeRegisterId : IComparable<InitiativeRegisterId>, IEquatable<InitiativeRegisterId>
    {
        public Guid Value { get; }
        public InitiativeRegisterId(Guid value) => Value = value;
        /// <summary>
        /// Has the same value as default(InitiativeRegisterId), since a zeroed struct also wraps
        /// Guid.Empty.
        /// </summary>
        public static readonly InitiativeRegisterId Empty = new (Guid.Empty);
        public static InitiativeRegisterId New() => new (Guid.NewGuid());
        public bool Equals(InitiativeRegisterId other) => Value.Equals(other.Value);
        /// <summary>
        /// A boxed Guid or a different id type never matches, even when it carries the same Guid.
        /// </summary>
        public override bool Equals(object obj) => obj switch { null => false, InitiativeRegisterId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(InitiativeRegisterId a, InitiativeRegisterId b) => a.Equals(b);
        public static bool operator !=(InitiativeRegisterId a, InitiativeRegisterId b) => !(a == b);
        public int CompareTo(InitiativeRegisterId other) => Value.CompareTo(other.Value);

        private class InitiativeRegisterIdTypeConverter : TypeConverter
        {
            /// <summary>
            /// Reports string as convertible before any parsing, so a string that is not a GUID
            /// only fails later, in ConvertFrom.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // An empty or null string skips TryParse and goes to the base converter, as does
                // unparsable text like "abc"; that path throws NotSupportedException.
                return value switch
                {
                  (Guid g) => new InitiativeRegisterId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new InitiativeRegisterId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // The string result is the Guid's ToString form; a value that is not this id goes
                // to the base converter.
                return value is InitiativeRegisterId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class InitiativeRegisterIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(InitiativeRegisterId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((InitiativeRegisterId)value);
                // Serializes the inner Guid, so the JSON holds a plain GUID string.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A JSON null gives a null result rather than an exception; a GUID gives a new id.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new InitiativeRegisterId(id.Value);
            }
        }

        private class InitiativeRegisterIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<InitiativeRegisterId>
        {
            /// <summary>
            /// Non-string tokens make GetString throw, and Guid.Parse throws when the text is null
            /// or not a GUID.
            /// </summary>
            public override InitiativeRegisterId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, InitiativeRegisterId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
