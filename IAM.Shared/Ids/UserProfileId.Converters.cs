/*
 * Converts UserProfileId to and from its Guid Value for System.Text.Json, Newtonsoft.Json and
 * TypeDescriptor-based binding, so the id is written as a bare Guid string rather than as an
 * object. The private nested converters are reached through the attributes on the struct's main
 * declaration. JSON reading parses text into a Guid and wraps it, and writing emits only the Guid.
 * The type converter also handles a raw Guid as well as hyphenated text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace IAM.Shared.Ids;

public readonly partial struct UserProfileId
{
    // System.Text.Json Converter
    private class UserProfileIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserProfileId>
    {
        public override UserProfileId Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        ) {
            // Invalid text makes Guid.Parse throw FormatException. A JSON null gives null from
            // GetString, so Guid.Parse throws ArgumentNullException.
            return new UserProfileId(Guid.Parse(reader.GetString()!));
        }

        public override void Write(
            Utf8JsonWriter writer,
            UserProfileId value,
            JsonSerializerOptions options
        ) {
            // Utf8JsonWriter writes the Guid in the hyphenated "D" format of 8-4-4-4-12 hex
            // digits.
            writer.WriteStringValue(value.Value);
        }
    }

    // Newtonsoft Converter
    private class UserProfileIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserProfileId); 
        }

        public override void WriteJson(
            JsonWriter writer,
            object? value,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            UserProfileId aggregationId = (UserProfileId)value!;

            serializer.Serialize(writer, aggregationId.Value);
        }

        public override object? ReadJson(
            JsonReader reader,
            Type objectType,
            object? existingValue,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            // Deserializing as a nullable Guid turns a JSON null into null instead of throwing.
            // The method then returns null rather than an id.
            System.Guid? value = serializer.Deserialize<System.Guid?>(reader);

            if (value == null)
            {
                return null;
            }
            
            return new UserProfileId((System.Guid)value);
        }
    }

    // Type Converter
    private class UserProfileIdTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            return sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object value
        )
        {
            if (value is Guid guidValue)
            {
                return new UserProfileId(guidValue);
            }
            else if (value is string strValue)
            {
                // Empty or unparsable text is not converted here and falls to the base call below,
                // which throws NotSupportedException.
                if (!string.IsNullOrEmpty(strValue) && Guid.TryParse(strValue, out Guid parsed))
                {
                    return new UserProfileId(parsed);
                }
            }
            
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? sourceType)
        {
            return sourceType == typeof(Guid) || sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        public override object? ConvertTo(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object? value,
            Type destinationType
        )
        {
            if (value is UserProfileId aggregationId)
            {
                if (destinationType == typeof(Guid))
                {
                    return aggregationId.Value;
                }
                
                if (destinationType == typeof(string))
                {
                    // Guid.ToString yields the hyphenated "D" form, which ConvertFrom parses back
                    // into the same id.
                    return aggregationId.Value.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
