/*
 * Data for the "__defaults__" entry of a RegisterType, mapped to JSON names through attributes,
 * with custom converters for the cache-control header and the expiration enum.
 */
using System.Collections.Generic;
using System.Net.Http.Headers;
using Autodesk.Derivatives.Client.JsonConverters;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Derivatives.Client.Entities
{
    public class Defaults
    {
        
        /// <summary>
        /// Read and written as a header string through CacheControlHeaderValueJsonConverter; on
        /// read, a string that does not parse throws.
        /// </summary>
        [JsonProperty("cacheControl")]
        [JsonConverter(typeof(CacheControlHeaderValueJsonConverter))]
        public CacheControlHeaderValue CacheControl { get; set; }
        [JsonProperty("acmNamespace")]
        public string AcmNamespace { get; set; }
        /// <summary>
        /// The singular JSON key acmPolicyId maps to a list of ids.
        /// </summary>
        [JsonProperty("acmPolicyId")]
        public IEnumerable<string> AcmPolicyIds { get; set; }
        [JsonProperty("bucket")]
        public string Bucket { get; set; }
        [JsonProperty("prefix")]
        public string Prefix { get; set; }
        [JsonProperty("manifest")]
        public string Manifest { get; set; }
        /// <summary>
        /// Nullable so an absent value can stay null; conversion goes through
        /// JsonEnumStringConverter.
        /// </summary>
        [JsonProperty("expiration"), JsonConverter(typeof(JsonEnumStringConverter))]
        public RetentionPolicy? Expiration { get; set; }
        [JsonProperty("registerKey")]
        public string RegisterKey { get; set; }
        [JsonProperty("directParams")]
        public JObject DirectParams { get; set; }
        [JsonProperty("context")]
        public JObject Context { get; set; }
        [JsonProperty("sharedScopeId")]
        public string SharedScopeId { get; set; }
    }
}
