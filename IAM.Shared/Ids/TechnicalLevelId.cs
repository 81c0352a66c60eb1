/*
 * Gives technical level ids a readonly struct of their own that holds one Guid, so they are
 * type-checked apart from other Guid-based ids. Every equality, ordering, hashing and text member
 * delegates to the Guid. Through the three attributes, private converters let ComponentModel,
 * Newtonsoft.Json and System.Text.Json treat the id as a bare Guid or its string.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(TechnicalLevelIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TechnicalLevelIdSystemTextJsonConverter))]
    [TypeConverter(typeof(TechnicalLevelIdTypeConverter))]
    public readonly struct TechnicalLevelId : IComparable<TechnicalLevelId>, IEquatable<TechnicalLevelId>
    {
        public Guid Value { get; }
        public TechnicalLevelId(Guid value) => Value = value;
        public static readonly TechnicalLevelId Empty = new TechnicalLevelId(Guid.Empty);
        /// <summary>
        /// Random Guid.NewGuid() values give no creation order and are not checked for clashes.
        /// </summary>
        public static TechnicalLevelId New() => new TechnicalLevelId(Guid.NewGuid());
        public bool Equals(TechnicalLevelId other) => Value.Equals(other.Value);

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Only a boxed TechnicalLevelId can match; a boxed Guid or another wrapper with the
            // same Guid returns false.
            return obj is TechnicalLevelId a && Equals(a);
        }

        /// <summary>
        /// Hash codes come from the Guid alone, matching Equals so equal ids land in the same
        /// bucket.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(TechnicalLevelId a, TechnicalLevelId b) => a.Equals(b);
        public static bool operator !=(TechnicalLevelId a, TechnicalLevelId b) => !(a == b);

        /// <summary>
        /// Compares the wrapped Guids, so sorting ids orders them as their Guids would sort.
        /// </summary>
        public int CompareTo(TechnicalLevelId other) => Value.CompareTo(other.Value);

        private class TechnicalLevelIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// Example: a Guid is wrapped as is; a non-empty Guid string parses through
            /// Guid.TryParse; an empty string, null or text TryParse rejects goes to the base
            /// class, which throws NotSupportedException.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new TechnicalLevelId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new TechnicalLevelId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            /// <summary>
            /// Converts only a TechnicalLevelId: to Guid as Value, to string as the hyphenated
            /// Value.ToString(); other cases use the base class.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is TechnicalLevelId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is TechnicalLevelId && destinationType == typeof(string) ? ((TechnicalLevelId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class TechnicalLevelIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(TechnicalLevelId);

            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (TechnicalLevelId)value;
                serializer.Serialize(writer, id.Value);
            }

            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                // Deserializing a Guid? lets a JSON null come back as null; a present Guid is
                // wrapped.
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new TechnicalLevelId(value.Value);
            }
        }

        private class TechnicalLevelIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<TechnicalLevelId>
        {
            /// <summary>
            /// GetString returns null for a JSON null and Guid.Parse then throws; non-Guid text
            /// throws FormatException.
            /// </summary>
            public override TechnicalLevelId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new TechnicalLevelId(Guid.Parse(reader.GetString()));

            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                TechnicalLevelId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
