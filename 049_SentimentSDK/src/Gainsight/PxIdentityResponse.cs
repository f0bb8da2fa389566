/*
 * Reply body for identify and session requests; Ai defaults to empty, and PxApiWrapper copies in
 * StatusCode.
 */
using System.Net;
using System.Text.Json.Serialization;

namespace SentimentSDK.Gainsight
{
    internal class PxIdentityResponse
    {
        [JsonPropertyName("ai")]
        [JsonInclude]
        public string Ai { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public PxIdentityResponse()
        {
            Ai = "";
        }
    }
}
