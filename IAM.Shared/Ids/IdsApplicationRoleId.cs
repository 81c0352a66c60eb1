/*
 * Wraps one Guid in a distinct struct, with equality, hashing, comparison and text all delegated
 * to that Guid. Nested converters attached by attribute let TypeDescriptor-based code,
 * Newtonsoft.Json and System.Text.Json turn it into and out of a Guid or its string form, so
 * stored and transmitted values look exactly like bare Guids. No call order is required, and each
 * instance is immutable once built.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    [JsonConverter(typeof(IdsApplicationRoleIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(IdsApplicationRoleIdSystemTextJsonConverter))]
    [TypeConverter(typeof(IdsApplicationRoleIdTypeConverter))]
    public readonly struct IdsApplicationRoleId : IComparable<IdsApplicationRoleId>, IEquatable<IdsApplicationRoleId>
    {
        public Guid Value { get; }
        public IdsApplicationRoleId(Guid value) => Value = value;
        /// <summary>
        /// Empty equals default(IdsApplicationRoleId), because both wrap Guid.Empty.
        /// </summary>
        public static readonly IdsApplicationRoleId Empty = new (Guid.Empty);
        public static IdsApplicationRoleId New() => new (Guid.NewGuid());
        public bool Equals(IdsApplicationRoleId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, IdsApplicationRoleId a => Equals(a), _ => false };
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        /// <summary>
        /// Both operators go through Equals, so == and != always agree with Equals and, through the
        /// shared Guid, with GetHashCode.
        /// </summary>
        public static bool operator ==(IdsApplicationRoleId a, IdsApplicationRoleId b) => a.Equals(b);
        public static bool operator !=(IdsApplicationRoleId a, IdsApplicationRoleId b) => !(a == b);
        public int CompareTo(IdsApplicationRoleId other) => Value.CompareTo(other.Value);

        private class IdsApplicationRoleIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return value switch
                {
                  (Guid g) => new IdsApplicationRoleId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new IdsApplicationRoleId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            /// <summary>
            /// The sourceType argument here names the requested target. Guid and string are
            /// accepted, and anything else is left to the base converter.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Example: an id wrapping a1b2c3d4-0000-4000-8000-0000000000aa converts to that
                // Guid for a Guid target and to the text "a1b2c3d4-0000-4000-8000-0000000000aa"
                // for a string target. Values that are not this struct, and any other target, go
                // to the base converter.
                return value is IdsApplicationRoleId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class IdsApplicationRoleIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(IdsApplicationRoleId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((IdsApplicationRoleId)value);
                // Delegates to the serializer's Guid handling, so the id appears in JSON as a
                // quoted Guid string with no wrapping object.
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new IdsApplicationRoleId(id.Value);
            }
        }

        private class IdsApplicationRoleIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<IdsApplicationRoleId>
        {
            public override IdsApplicationRoleId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            /// <summary>
            /// Emits the Guid as a JSON string, which is exactly the token shape Read expects back.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, IdsApplicationRoleId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
