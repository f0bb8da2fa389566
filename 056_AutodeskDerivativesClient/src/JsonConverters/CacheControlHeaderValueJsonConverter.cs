/*
 * Converts CacheControlHeaderValue to and from its header-string form in JSON.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;

namespace Autodesk.Derivatives.Client.JsonConverters
{
    public class CacheControlHeaderValueJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writes the header's text form; for example, no-cache with max-age 60 is written as
            // the string "no-cache, max-age=60".
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jToken = JToken.Load(reader);
            string s = jToken.Value<string>();

            // When TryParse rejects the text, the converter throws an exception naming the bad
            // string rather than leaving the property null.
            if (!CacheControlHeaderValue.TryParse(s, out var value))
            {
                throw new InvalidOperationException($"The following string doesn't parse to a {nameof(CacheControlHeaderValue)}: {s}");
            }

            return value;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(CacheControlHeaderValue);
        }
    }
}
