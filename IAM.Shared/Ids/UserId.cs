/*
 * Wraps a string user key in its own type so it cannot be swapped with other string values, and
 * the constructor refuses null. Equals and GetHashCode follow the string's ordinal equality, while
 * CompareTo uses culture-aware string.Compare, so sorting and equality rest on different rules.
 * Three nested converters, attached by attributes on the struct, map the id to and from a bare
 * JSON string in both JSON libraries and to string through TypeDescriptor. Unlike the Guid-based
 * ids, any string is accepted with no format check.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json.Serialization;
using System.Text.Json;
using System;

namespace IAM.Shared.Ids;

[System.Text.Json.Serialization.JsonConverter(typeof(UserId.UserIdSystemTextJsonConverter))]
[Newtonsoft.Json.JsonConverter(typeof(UserId.UserIdNewtonsoftJsonConverter))]
[TypeConverter(typeof(UserId.UserIdTypeConverter))]
public readonly struct UserId : IComparable<UserId>, IEquatable<UserId>
{
    public string Value { get; }

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public UserId(string value)
    {
        // Every converter below builds ids through this constructor, so a JSON null read by either
        // library ends here in ArgumentNullException.
        Value = value ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>
    /// Empty wraps string.Empty and is not the same value as default(UserId), whose Value is null.
    /// </summary>
    public static readonly UserId Empty = new UserId(string.Empty);

    public bool Equals(UserId other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        // Only a boxed UserId can match; a plain string with the same text is not equal.
        return obj is UserId && Equals((UserId)obj);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value;

    public static bool operator ==(UserId a, UserId b) => a.Equals(b);
    public static bool operator !=(UserId a, UserId b) => !(a == b);

    /// <summary>
    /// string.Compare without options is culture-sensitive, so this ordering may differ from the
    /// ordinal test that Equals uses.
    /// </summary>
    public int CompareTo(UserId other) => string.Compare(Value, other.Value);

    // System.Text.Json Converter
    private class UserIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserId>
    {
        public override UserId Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        ) {
            // GetString gives the token's text; when the token is a JSON null, the constructor's
            // null check throws.
            return new UserId(reader.GetString()!);
        }

        public override void Write(
            Utf8JsonWriter writer,
            UserId value,
            JsonSerializerOptions options
        ) {
            // Writes the bare string, which is the form Read expects back.
            writer.WriteStringValue(value.Value);
        }
    }

    // Newtonsoft Converter
    private class UserIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserId); 
        }

        public override void WriteJson(
            JsonWriter writer,
            object? value,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            UserId aggregationId = (UserId)value!;

            // Only Value is serialized, so the id appears as a plain JSON string.
            serializer.Serialize(writer, aggregationId.Value);
        }

        public override object ReadJson(
            JsonReader reader,
            Type objectType,
            object? existingValue,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            // Any JSON string, including an empty one, becomes a UserId without further checks.
            string value = serializer.Deserialize<string>(reader)!;

            return new UserId(value);
        }
    }

    // Type Converter
    private class UserIdTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object value
        )
        {
            // Every string is accepted as is; any other source type goes to the base converter.
            if (value is string strValue)
            {
                return new UserId(strValue);
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// sourceType is really the requested target; only string is added to what the base allows.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        public override object? ConvertTo(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object? value,
            Type destinationType
        )
        {
            // A UserId asked for as string returns Value itself; other targets, Guid among them,
            // fall through to the base converter.
            if (value is UserId aggregationId)
            {
                if (destinationType == typeof(string))
                {
                    return aggregationId.Value;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
