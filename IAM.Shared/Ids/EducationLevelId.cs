/*
 * Wraps a Guid in its own struct so education level ids get a type separate from other Guid-based
 * ids while keeping the Guid's text form. Equality, hashing, ordering and ToString all defer to
 * the wrapped Guid. The three nested converters, picked up through the attributes, carry that same
 * Guid through ComponentModel conversion, Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(EducationLevelIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(EducationLevelIdSystemTextJsonConverter))]
    [TypeConverter(typeof(EducationLevelIdTypeConverter))]
    public readonly struct EducationLevelId : IComparable<EducationLevelId>, IEquatable<EducationLevelId>
    {
        public Guid Value { get; }
        /// <summary>
        /// default(EducationLevelId) also wraps Guid.Empty, so it compares equal to Empty.
        /// </summary>
        public EducationLevelId(Guid value) => Value = value;
        public static readonly EducationLevelId Empty = new EducationLevelId(Guid.Empty);
        /// <summary>
        /// Wraps a fresh Guid.NewGuid(), so new ids are random and carry no creation order.
        /// </summary>
        public static EducationLevelId New() => new EducationLevelId(Guid.NewGuid());
        public bool Equals(EducationLevelId other) => Value.Equals(other.Value);

        /// <summary>
        /// A boxed id of another type returns false even when its Guid matches, because the type
        /// test fails before any Guid comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is EducationLevelId a && Equals(a);
        }

        /// <summary>
        /// Hashing only the Guid keeps hash codes consistent with Equals for dictionary and set
        /// use.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(EducationLevelId a, EducationLevelId b) => a.Equals(b);
        public static bool operator !=(EducationLevelId a, EducationLevelId b) => !(a == b);

        public int CompareTo(EducationLevelId other) => Value.CompareTo(other.Value);

        private class EducationLevelIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// A Guid is wrapped directly and a non-empty string goes through Guid.TryParse; null,
            /// empty or unparsable text falls to the base class, which throws NotSupportedException
            /// rather than returning Empty.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new EducationLevelId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new EducationLevelId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            /// <summary>
            /// A Guid target gets the raw Value, a string target gets the hyphenated
            /// Value.ToString(), and any other target or value goes to the base class.
            /// </summary>
            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is EducationLevelId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is EducationLevelId && destinationType == typeof(string) ? ((EducationLevelId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class EducationLevelIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(EducationLevelId);

            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (EducationLevelId)value;
                serializer.Serialize(writer, id.Value);
            }

            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                // Reading as Guid? turns a JSON null into a null result instead of an exception;
                // existingValue is not used.
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new EducationLevelId(value.Value);
            }
        }

        private class EducationLevelIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<EducationLevelId>
        {
            /// <summary>
            /// A JSON null makes GetString return null and Guid.Parse throw, and text Guid.Parse
            /// rejects throws a FormatException.
            /// </summary>
            public override EducationLevelId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new EducationLevelId(Guid.Parse(reader.GetString()));

            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                EducationLevelId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
