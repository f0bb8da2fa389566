/*
 * Write-only converter for lists of FromBody entries that picks the most compact JSON shape. A
 * single entry with no file name becomes a bare URN string; anything else becomes an array whose
 * items are either bare URNs or urn/filename objects. Because CanRead is false, Json.NET does not
 * call ReadJson.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Derivatives.Client.Entities;
namespace Autodesk.Derivatives.Client.JsonConverters
{
    public class FromBodyListValueConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(IEnumerable<FromBody>));
        }

        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A value that is not an IEnumerable<FromBody> writes no token.
            IEnumerable<FromBody> frm = value as IEnumerable<FromBody>;
            if (frm != null)
            {
                var list = frm.ToList();
                // For example, one entry with only a URN writes "urn:a" rather than ["urn:a"],
                // while two entries, or one entry with a file name, take the array path.
                if (list.Count == 1 && string.IsNullOrEmpty(list.First().FileName))
                {
                    WriteFromBody(list.First(), writer);

                }
                else
                {
                    writer.WriteStartArray();
                    foreach (var item in list)
                    {
                        WriteFromBody(item, writer);
                    }
                    writer.WriteEndArray();
                }
            }
        }

        private void WriteFromBody(FromBody frombody, JsonWriter writer)
        {
            // Null entries are skipped, so the array can hold fewer items than the list.
            if (frombody != null)
            {
                if (string.IsNullOrEmpty(frombody.FileName))
                {
                    writer.WriteValue(frombody.Urn);
                    return;
                }

                writer.WriteStartObject();
                // ToLower on the member names gives "urn" and "filename", the same keys that
                // FromBody's JsonProperty attributes declare.
                writer.WritePropertyName(nameof(FromBody.Urn).ToLower());
                writer.WriteValue(frombody.Urn);
                writer.WritePropertyName(nameof(FromBody.FileName).ToLower());
                writer.WriteValue(frombody.FileName);
                writer.WriteEndObject();
            }
        }
    }
}
