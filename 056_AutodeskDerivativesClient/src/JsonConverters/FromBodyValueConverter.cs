/*
 * Write-only converter for a single FromBody, applied through the type's JsonConverter attribute.
 * An entry without a file name is written as its bare URN string; otherwise it becomes an object
 * with urn and filename keys, the same per-item shape that FromBodyListValueConverter uses.
 */
using Newtonsoft.Json;
using System;
using Autodesk.Derivatives.Client.Entities;

namespace Autodesk.Derivatives.Client.JsonConverters
{
    public class FromBodyValueConverter : JsonConverter
    {

        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(FromBody));
        }

        /// <summary>
        /// With CanRead false, Json.NET does not call ReadJson, so the throw below is not reached
        /// through normal deserialization.
        /// </summary>
        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // This indicates that we haven't implemented a required feature, it is not supposed to actually be thrown in the normal case.
            throw new NotImplementedException("NotSupported to indicate that this is genuinely not expected to be used.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            FromBody frm = value as FromBody;
            // A null or non-FromBody value writes no token.
            if (frm != null)
            {
                if (string.IsNullOrEmpty(frm.FileName))
                {
                    writer.WriteValue(frm.Urn);
                    return;
                }

                writer.WriteStartObject();
                writer.WritePropertyName(nameof(FromBody.Urn).ToLower());
                writer.WriteValue(frm.Urn);
                writer.WritePropertyName(nameof(FromBody.FileName).ToLower());
                writer.WriteValue(frm.FileName);
                writer.WriteEndObject();
            }
        }
    }
}
