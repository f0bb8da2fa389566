/*
 * Response shape that maps the JSON key mimeType onto the Type property.
 */
using Autodesk.Derivatives.Client.JsonConverters;
using Newtonsoft.Json;
using System;

namespace Autodesk.Derivatives.Client.Entities
{
    public class MimeType
    {
        [JsonProperty("mimeType")]
        public string Type { get; set; }
    }
}
