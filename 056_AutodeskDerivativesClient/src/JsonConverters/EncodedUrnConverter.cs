/*
 * Keeps URN strings decoded in memory and encoded in JSON, using the library's RFC 6920 URL-safe
 * Base64 helpers in both directions.
 */
using Autodesk.Extensions.Conversion;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Autodesk.Derivatives.Client.JsonConverters
{
    public class EncodedUrnConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(SafeBase64.SafeUrlEncode_RFC6920(value.ToString()));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jToken = JToken.Load(reader);

            return SafeBase64.SafeUrlDecode_RFC6920(jToken.Value<string>());
        }

        public override bool CanConvert(Type objectType)
        {
            // This accepts every string type, so it is attached per property, as on
            // ScopeStatusResponse.Urn.
            return objectType == typeof(string);
        }
    }
}
