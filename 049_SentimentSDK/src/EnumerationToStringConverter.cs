/*
 * Reads and writes an enum as its member name in JSON.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SentimentSDK
{
    public class EnumerationToStringConverter<TEnum> : JsonConverter<TEnum> where TEnum : struct, Enum
    {
        public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null becomes an empty string, which fails to parse and yields the default
            // value, zero.
            string stringValue = reader.GetString() ?? string.Empty;
            TEnum result;
            if (Enum.TryParse(stringValue, out result))
            {
                return result;
            }
            
            return default;
        }

        public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
        {
            // A value with no named member writes its digits, so 5 is written as "5".
            string stringValue = value.ToString();
            writer.WriteStringValue(stringValue);
        }
    }
}
