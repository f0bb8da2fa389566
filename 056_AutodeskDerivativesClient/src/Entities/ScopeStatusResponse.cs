/*
 * Scope status reply; the urn value goes through EncodedUrnConverter, so the property holds the
 * decoded form while the JSON carries the encoded one.
 */
using Autodesk.Derivatives.Client.JsonConverters;
using Newtonsoft.Json;

namespace Autodesk.Derivatives.Client.Entities
{
    public class ScopeStatusResponse : Autodesk.Http.RestResponse
    {
        public string Scope { get; set; }
        public string Status { get; set; }
        [JsonProperty("urn")]
        [JsonConverter(typeof(EncodedUrnConverter))]
        public string Urn { get; set; }
    }
}
