/*
 * JSON shape of the rules reply that PxApiWrapper.GetEngagementEvents reads, using only each
 * event's Name.
 */
using System.Text.Json.Serialization;

namespace SentimentSDK.Gainsight
{
    public class PxEngagementConfigResponse
    {
        [JsonPropertyName("customEvents")]
        [JsonInclude]
        public PxCustomEvents[] CustomEvents { get; set; } = null!;

        public class PxCustomEvents
        {
            [JsonPropertyName("name")]
            [JsonInclude]
            public string Name { get; set; } = null!;

            /// <summary>
            /// Deserialized but not read by GetEngagementEvents.
            /// </summary>
            [JsonPropertyName("properties")]
            [JsonInclude]
            public string[] Properties { get; set; } = null!;
        }
    }
}
