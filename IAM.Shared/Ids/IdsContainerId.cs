/*
 * Represents an id as a readonly struct whose only state is one Guid, so it can be passed and
 * compared like a Guid but not confused with one at compile time. Equality, hashing, ordering and
 * ToString all defer to that Guid. The nested converters, wired up through the attributes on the
 * struct, translate it to and from Guid and string for the component model and for both JSON
 * libraries.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace IAM.Shared.Ids
{
    /// <summary>
    /// Because of this attribute binding, Newtonsoft.Json, System.Text.Json and TypeDescriptor find
    /// these converters from the type itself, without entries in serializer settings.
    /// </summary>
    [JsonConverter(typeof(IdsContainerIdNewtonsoftJsonConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(IdsContainerIdSystemTextJsonConverter))]
    [TypeConverter(typeof(IdsContainerIdTypeConverter))]
    public readonly struct IdsContainerId : IComparable<IdsContainerId>, IEquatable<IdsContainerId>
    {
        public Guid Value { get; }
        public IdsContainerId(Guid value) => Value = value;
        public static readonly IdsContainerId Empty = new (Guid.Empty);
        public static IdsContainerId New() => new (Guid.NewGuid());
        public bool Equals(IdsContainerId other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj switch { null => false, IdsContainerId a => Equals(a), _ => false };
        /// <summary>
        /// Hashing the Guid keeps equal ids in the same bucket, which dictionary and set lookups
        /// depend on together with Equals.
        /// </summary>
        public override int GetHashCode()=> Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(IdsContainerId a, IdsContainerId b) => a.Equals(b);
        public static bool operator !=(IdsContainerId a, IdsContainerId b) => !(a == b);
        public int CompareTo(IdsContainerId other) => Value.CompareTo(other.Value);

        private class IdsContainerIdTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Non-empty strings must pass Guid.TryParse, which accepts hyphenated, braced or
                // 32-digit forms. For example, "a1b2c3d40000400080000000000000aa" gives the same
                // id as its hyphenated version. A failed parse is handed to the base class, which
                // throws NotSupportedException rather than returning Empty.
                return value switch
                {
                  (Guid g) => new IdsContainerId(g),
                  (string s) when !string.IsNullOrEmpty(s) && Guid.TryParse(s, out var g) => new IdsContainerId(g),
                  _ => base.ConvertFrom(context, culture, value)
                };
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
                => (sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType));
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return value is IdsContainerId guidValue
                    ? destinationType == typeof(Guid)
                        ? guidValue.Value
                        : destinationType == typeof(string)
                        ? guidValue.Value.ToString()
                        : base.ConvertTo(context, culture, value, destinationType)
                    : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        private class IdsContainerIdNewtonsoftJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(IdsContainerId);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var id = ((IdsContainerId)value);
                serializer.Serialize(writer, id.Value);
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A JSON null deserializes to a null Guid? and is returned as null. Any other
                // token must read as a Guid, or deserialization fails.
                var id = serializer.Deserialize<Guid?>(reader);
                return id == null ? null : new IdsContainerId(id.Value);
            }
        }

        private class IdsContainerIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<IdsContainerId>
        {
            /// <summary>
            /// When this receives a JSON null, GetString returns null and Guid.Parse throws
            /// ArgumentNullException, so unlike the Newtonsoft path this one does not map null to a
            /// value.
            /// </summary>
            public override IdsContainerId Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) 
                => new (Guid.Parse(reader.GetString()));
            public override void Write(System.Text.Json.Utf8JsonWriter writer, IdsContainerId value, System.Text.Json.JsonSerializerOptions options) 
                => writer.WriteStringValue(value.Value);
        }
    }
}
