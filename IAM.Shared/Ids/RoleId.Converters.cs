/*
 * Converts RoleId to and from its bare string Value for System.Text.Json, Newtonsoft.Json and
 * TypeDescriptor-based binding, so a role id travels as plain text rather than as an object with a
 * Value member. The three private converter classes sit inside the partial struct so that the
 * attributes on RoleId's main declaration can name them. Each one reads by passing the text to the
 * RoleId constructor, which throws on null, and writes by emitting Value unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace IAM.Shared.Ids;

public readonly partial struct RoleId
{
    // System.Text.Json Converter
    private class RoleIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<RoleId>
    {
        public override RoleId Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        ) {
            // A JSON null makes GetString return null, and the constructor then throws
            // ArgumentNullException. A number or other non-string token makes GetString throw. Any
            // string, including an empty one, is accepted as it is.
            return new RoleId(reader.GetString()!);
        }

        public override void Write(
            Utf8JsonWriter writer,
            RoleId value,
            JsonSerializerOptions options
        ) {
            writer.WriteStringValue(value.Value);
        }
    }

    // Newtonsoft Converter
    private class RoleIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(RoleId); 
        }

        public override void WriteJson(
            JsonWriter writer,
            object? value,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            RoleId aggregationId = (RoleId)value!;

            // Only the inner string is serialized, so new RoleId("admin") is written as the JSON
            // string "admin".
            serializer.Serialize(writer, aggregationId.Value);
        }

        public override object ReadJson(
            JsonReader reader,
            Type objectType,
            object? existingValue,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            // A JSON null deserializes to null here, and the constructor rejects it with
            // ArgumentNullException.
            string value = serializer.Deserialize<string>(reader)!;

            return new RoleId(value);
        }
    }

    // Type Converter
    private class RoleIdTypeConverter : TypeConverter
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
            if (value is string strValue)
            {
                return new RoleId(strValue);
            }
            else
            {
                // Sources other than string go to the base converter, which throws
                // NotSupportedException for types it cannot handle.
                return base.ConvertFrom(context, culture, value);
            }
        }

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
            if (value is RoleId aggregationId)
            {
                if (destinationType == typeof(string))
                {
                    // This is the same text that RoleId.ToString returns.
                    return aggregationId.Value;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
