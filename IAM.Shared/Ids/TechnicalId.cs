/*
 * Makes technical ids a readonly struct around a Guid, distinct by type from the other Guid
 * wrappers but identical to a Guid in value and text. Equality, ordering, hashing and ToString all
 * use the wrapped Guid. Converters bound by the attributes let TypeDescriptor, Newtonsoft.Json and
 * System.Text.Json convert the id to and from a bare Guid or Guid string.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(TechnicalIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TechnicalIdSystemTextJsonConverter))]
    [TypeConverter(typeof(TechnicalIdTypeConverter))]
    public readonly struct TechnicalId : IComparable<TechnicalId>, IEquatable<TechnicalId>
    {
        public Guid Value { get; }
        public TechnicalId(Guid value) => Value = value;
        /// <summary>
        /// Holds Guid.Empty, the same value default(TechnicalId) has, so an unset field equals
        /// Empty.
        /// </summary>
        public static readonly TechnicalId Empty = new TechnicalId(Guid.Empty);
        public static TechnicalId New() => new TechnicalId(Guid.NewGuid());
        public bool Equals(TechnicalId other) => Value.Equals(other.Value);

        public override bool Equals(object obj)
        {
            // Null and any object other than a boxed TechnicalId return false, including a boxed
            // Guid with the same value.
            if (obj == null) return false;
            return obj is TechnicalId a && Equals(a);
        }

        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        /// <summary>
        /// Defined via Equals so operator and method equality stay the same.
        /// </summary>
        public static bool operator ==(TechnicalId a, TechnicalId b) => a.Equals(b);
        public static bool operator !=(TechnicalId a, TechnicalId b) => !(a == b);

        public int CompareTo(TechnicalId other) => Value.CompareTo(other.Value);

        private class TechnicalIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// Non-empty strings are parsed with Guid.TryParse; null, empty strings and text it
            /// rejects drop to the base class, which throws NotSupportedException.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new TechnicalId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new TechnicalId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            /// <summary>
            /// sourceType here is the requested target; Guid and string are added to the base
            /// targets.
            /// </summary>
            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            /// <summary>
            /// For a TechnicalId source, Guid yields Value and string yields Value.ToString() in
            /// hyphenated form; anything else is left to the base class.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is TechnicalId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is TechnicalId && destinationType == typeof(string) ? ((TechnicalId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class TechnicalIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(TechnicalId);

            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (TechnicalId)value;
                // Serializing the Guid rather than the struct keeps the JSON a plain string under
                // default settings.
                serializer.Serialize(writer, id.Value);
            }

            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                // Reading Guid? makes a JSON null return null instead of throwing; existingValue
                // is ignored.
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new TechnicalId(value.Value);
            }
        }

        private class TechnicalIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<TechnicalId>
        {
            public override TechnicalId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new TechnicalId(Guid.Parse(reader.GetString()));

            /// <summary>
            /// Emits the hyphenated Guid string, the same text as ToString and the Newtonsoft path.
            /// </summary>
            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                TechnicalId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
