/*
 * Converts UserProfileTrainingId to and from its Guid Value for System.Text.Json, Newtonsoft.Json
 * and TypeDescriptor-based binding, so the id appears as a plain Guid string rather than as an
 * object. The private nested converters are found through the attributes on the struct's main
 * declaration. JSON reading parses the text into a Guid and wraps it, and writing emits only the
 * Guid. The type converter also accepts and returns a raw Guid, and maps to and from text in the
 * standard hyphenated form.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace IAM.Shared.Ids;

public readonly partial struct UserProfileTrainingId
{
    // System.Text.Json Converter
    private class UserProfileTrainingIdSystemTextJsonConverter : System.Text.Json.Serialization.JsonConverter<UserProfileTrainingId>
    {
        public override UserProfileTrainingId Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        ) {
            // Malformed text makes Guid.Parse throw FormatException. A JSON null makes GetString
            // return null, so Guid.Parse throws ArgumentNullException.
            return new UserProfileTrainingId(Guid.Parse(reader.GetString()!));
        }

        public override void Write(
            Utf8JsonWriter writer,
            UserProfileTrainingId value,
            JsonSerializerOptions options
        ) {
            // Utf8JsonWriter writes the Guid in the hyphenated "D" format of 8-4-4-4-12 hex
            // digits.
            writer.WriteStringValue(value.Value);
        }
    }

    // Newtonsoft Converter
    private class UserProfileTrainingIdNewtonsoftJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserProfileTrainingId); 
        }

        public override void WriteJson(
            JsonWriter writer,
            object? value,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            UserProfileTrainingId aggregationId = (UserProfileTrainingId)value!;

            serializer.Serialize(writer, aggregationId.Value);
        }

        public override object? ReadJson(
            JsonReader reader,
            Type objectType,
            object? existingValue,
            Newtonsoft.Json.JsonSerializer serializer
        )
        {
            // Reading the value as a nullable Guid lets a JSON null come back as null instead of
            // throwing. The method then returns null rather than an id.
            System.Guid? value = serializer.Deserialize<System.Guid?>(reader);

            if (value == null)
            {
                return null;
            }
            
            return new UserProfileTrainingId((System.Guid)value);
        }
    }

    // Type Converter
    private class UserProfileTrainingIdTypeConverter : TypeConverter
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
                return new UserProfileTrainingId(guidValue);
            }
            else if (value is string strValue)
            {
                // An empty or unparsable string is not converted here. It falls through to the
                // base call below, which throws NotSupportedException.
                if (!string.IsNullOrEmpty(strValue) && Guid.TryParse(strValue, out Guid parsed))
                {
                    return new UserProfileTrainingId(parsed);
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
            if (value is UserProfileTrainingId aggregationId)
            {
                if (destinationType == typeof(Guid))
                {
                    return aggregationId.Value;
                }
                
                if (destinationType == typeof(string))
                {
                    // Guid.ToString gives the hyphenated "D" form, which is the same text
                    // ConvertFrom parses back.
                    return aggregationId.Value.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
