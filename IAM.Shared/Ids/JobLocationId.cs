/*
 * Gives job location ids their own struct around a Guid, so they cannot be passed where another
 * Guid wrapper is expected, yet they serialize as plain Guid text. Comparison, hashing and
 * ToString pass straight through to the Guid, and the nested converters named in the attributes
 * map the id to and from a Guid or its string for ComponentModel, Newtonsoft.Json and
 * System.Text.Json.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace IAM.Shared.Ids
{
    [Newtonsoft.Json.JsonConverter(typeof(JobLocationIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JobLocationIdSystemTextJsonConverter))]
    [TypeConverter(typeof(JobLocationIdTypeConverter))]
    public readonly struct JobLocationId : IComparable<JobLocationId>, IEquatable<JobLocationId>
    {
        public Guid Value { get; }
        public JobLocationId(Guid value) => Value = value;
        /// <summary>
        /// Same value as default(JobLocationId), since an uninitialized struct also holds
        /// Guid.Empty.
        /// </summary>
        public static readonly JobLocationId Empty = new JobLocationId(Guid.Empty);
        public static JobLocationId New() => new JobLocationId(Guid.NewGuid());
        public bool Equals(JobLocationId other) => Value.Equals(other.Value);

        public override bool Equals(object obj)
        {
            // Null and boxed values of any other type both give false; only a boxed JobLocationId
            // reaches the Guid comparison.
            if (obj == null) return false;
            return obj is JobLocationId a && Equals(a);
        }

        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        /// <summary>
        /// Both operators go through Equals, so == and Equals can never disagree.
        /// </summary>
        public static bool operator ==(JobLocationId a, JobLocationId b) => a.Equals(b);
        public static bool operator !=(JobLocationId a, JobLocationId b) => !(a == b);

        /// <summary>
        /// Uses Guid.CompareTo, so sorted collections of ids order exactly as the wrapped Guids
        /// would.
        /// </summary>
        public int CompareTo(JobLocationId other) => Value.CompareTo(other.Value);

        private class JobLocationIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

            /// <summary>
            /// Example: the text returned by ToString parses back to an equal id; an empty string
            /// skips TryParse and, like null or bad text, reaches the base class, which throws
            /// NotSupportedException.
            /// </summary>
            public override object ConvertFrom(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value) =>
                value switch
                {
                    Guid guid => new JobLocationId(guid),
                    string s when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var guid) => new JobLocationId(guid),
                    _ => base.ConvertFrom(context, culture, value)
                };

            /// <summary>
            /// The parameter tested here names the target type; Guid and string are accepted on top
            /// of what the base allows.
            /// </summary>
            public override bool CanConvertTo(
                ITypeDescriptorContext context,
                Type sourceType) =>
                sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);

            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType) =>
                value is JobLocationId typed && destinationType == typeof(Guid)
                    ? typed.Value
                    : (value is JobLocationId && destinationType == typeof(string) ? ((JobLocationId)value).Value.ToString() : base.ConvertTo(context, culture, value, destinationType));
        }

        private class JobLocationIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType) =>
                objectType == typeof(JobLocationId);

            /// <summary>
            /// Serializing the bare Guid makes the id appear as a JSON string under default
            /// settings, not as an object with a Value member.
            /// </summary>
            public override void WriteJson(
                JsonWriter writer,
                object value,
                JsonSerializer serializer)
            {
                var id = (JobLocationId)value;
                serializer.Serialize(writer, id.Value);
            }

            public override object ReadJson(
                JsonReader reader,
                Type objectType,
                object existingValue,
                JsonSerializer serializer)
            {
                var value = serializer.Deserialize<Guid?>(reader);
                return value is null ? null : new JobLocationId(value.Value);
            }
        }

        private class JobLocationIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<JobLocationId>
        {
            public override JobLocationId Read(
                ref System.Text.Json.Utf8JsonReader reader,
                Type typeToConvert,
                System.Text.Json.JsonSerializerOptions options) =>
                new JobLocationId(Guid.Parse(reader.GetString()));

            /// <summary>
            /// Writes the hyphenated Guid string, matching ToString and the Newtonsoft output, so
            /// either library can read what the other wrote.
            /// </summary>
            public override void Write(
                System.Text.Json.Utf8JsonWriter writer,
                JobLocationId value,
                System.Text.Json.JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Value);
        }
    }
}
