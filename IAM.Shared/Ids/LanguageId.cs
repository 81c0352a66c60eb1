/*
 * Holds a language id as a Guid inside a dedicated readonly struct, separating it by type from the
 * other Guid-based ids while keeping the Guid's value and text. All equality, hashing, ordering
 * and ToString calls defer to the Guid. Nested converters, attached by the attributes, let
 * TypeDescriptor, Newtonsoft.Json and System.Text.Json read and write the id as a bare Guid.
 */
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(LanguageIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LanguageIdSystemTextJsonConverter))]
    [TypeConverter(typeof(LanguageIdTypeConverter))]
    public readonly struct LanguageId : IComparable<LanguageId>, IEquatable<LanguageId>
    {
        public Guid Value { get; }
        public LanguageId(Guid value) => Value = value;
        public static readonly LanguageId Empty = new LanguageId(Guid.Empty);
        /// <summary>
        /// Each call draws a new random Guid; nothing checks it against ids already in use.
        /// </summary>
        public static LanguageId New() => new LanguageId(Guid.NewGuid());
        public bool Equals(LanguageId other) => Value.Equals(other.Value);

        /// <summary>
        /// Only a boxed LanguageId with the same Guid returns true; a boxed Guid or other wrapper
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is LanguageId a && Equals(a);
        }
        
        /// <summary>
        /// Equal ids hash alike because only the Guid feeds the hash.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(LanguageId a, LanguageId b) => a.Equals(b);
        public static bool operator !=(LanguageId a, LanguageId b) => !(a == b);
        
        public int CompareTo(LanguageId other) => Value.CompareTo(other.Value);

        /// <summary>
        /// Registered through the TypeConverter attribute, so
        /// TypeDescriptor.GetConverter(typeof(LanguageId)) returns it even though the class is
        /// private.
        /// </summary>
        private class LanguageIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// Strings go through Guid.TryParse, which accepts forms with or without hyphens or
            /// braces; null, empty or unparsable input reaches the base class and throws
            /// NotSupportedException.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new LanguageId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new LanguageId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            /// <summary>
            /// Handles only a LanguageId source; for Guid it returns Value, for string the
            /// hyphenated Value.ToString(), and all else goes to the base.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is LanguageId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is LanguageId && destinationType == typeof(string) ? ((LanguageId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class LanguageIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(LanguageId);

            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (LanguageId)value;
                serializer.Serialize(writer, id.Value);
            }

            /// <summary>
            /// A JSON null yields null rather than Empty, because the Guid? read succeeds with no
            /// value.
            /// </summary>
            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new LanguageId(value.Value);
            }
        }

        private class LanguageIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<LanguageId>
        {
            /// <summary>
            /// Throws for a JSON null, since GetString then returns null and Guid.Parse rejects it,
            /// and throws FormatException for text that is not a Guid.
            /// </summary>
            public override LanguageId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new LanguageId(Guid.Parse(reader.GetString()));

            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                LanguageId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
