/*
 * Wraps a Guid as a language level id, a readonly struct whose type keeps it apart from the other
 * Guid wrappers. Equality, comparison, hashing and ToString use only the Guid. The attributes tie
 * in three private converters so ComponentModel conversion, Newtonsoft.Json and System.Text.Json
 * all see the id as a Guid or its hyphenated text.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(LanguageLevelIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LanguageLevelIdSystemTextJsonConverter))]
    [TypeConverter(typeof(LanguageLevelIdTypeConverter))]
    public readonly struct LanguageLevelId : IComparable<LanguageLevelId>, IEquatable<LanguageLevelId>
    {
        /// <summary>
        /// The only state; every member below reads this Guid and nothing else.
        /// </summary>
        public Guid Value { get; }
        public LanguageLevelId(Guid value) => Value = value;
        public static readonly LanguageLevelId Empty = new LanguageLevelId(Guid.Empty);
        public static LanguageLevelId New() => new LanguageLevelId(Guid.NewGuid());
        public bool Equals(LanguageLevelId other) => Value.Equals(other.Value);

        public override bool Equals(object obj)
        {
            // Returns true only for a boxed LanguageLevelId with the same Guid; a boxed Guid with
            // the same value still returns false.
            if (obj == null) return false;
            return obj is LanguageLevelId a && Equals(a);
        }

        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(LanguageLevelId a, LanguageLevelId b) => a.Equals(b);
        public static bool operator !=(LanguageLevelId a, LanguageLevelId b) => !(a == b);

        /// <summary>
        /// Ordering matches Guid.CompareTo on Value, so it is stable but unrelated to when an id
        /// was made.
        /// </summary>
        public int CompareTo(LanguageLevelId other) => Value.CompareTo(other.Value);

        private class LanguageLevelIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// Example: a Guid becomes an id at once; the string from ToString parses back to an
            /// equal id; an empty or unparsable string, or null, reaches the base class, which
            /// throws NotSupportedException.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new LanguageLevelId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new LanguageLevelId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            /// <summary>
            /// Guid and string targets are served here, the string in Guid's hyphenated form; other
            /// targets or non-id values use the base conversion.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is LanguageLevelId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is LanguageLevelId && destinationType == typeof(string) ? ((LanguageLevelId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class LanguageLevelIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            /// <summary>
            /// Matches only the exact type, so Newtonsoft picks this converter for LanguageLevelId
            /// itself.
            /// </summary>
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(LanguageLevelId);

            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (LanguageLevelId)value;
                // Hands the Guid to the serializer, so the output is a JSON string under default
                // settings rather than an object.
                serializer.Serialize(writer, id.Value);
            }

            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new LanguageLevelId(value.Value);
            }
        }

        private class LanguageLevelIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<LanguageLevelId>
        {
            /// <summary>
            /// Any text Guid.Parse accepts is read; a JSON null or non-Guid text makes the read
            /// throw rather than produce Empty.
            /// </summary>
            public override LanguageLevelId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new LanguageLevelId(Guid.Parse(reader.GetString()));

            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                LanguageLevelId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
