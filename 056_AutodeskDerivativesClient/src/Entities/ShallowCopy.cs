using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.Derivatives.Client.Entities
{
    /// <summary>
    /// One copy entry. Only urn uses DisallowNull; every null field is omitted on write.
    /// </summary>
    public class ShallowCopy
    {
        [JsonProperty("urn", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Urn { get; set; }
        /// <summary>
        /// Description: When value is TRUE, omit ACM settings during shallow copy operations.
        /// </summary>
        [JsonProperty("noACMSetting", NullValueHandling = NullValueHandling.Ignore)]
        public bool? NoACMSetting { get; set; }
        /// <summary>
        /// Description: The URN of the source service object to create dynamic derivatives related to this service object. (SPECIFY Urn or RelatedResource, but not both.)
        /// </summary>
        [JsonProperty("relatedResource", NullValueHandling = NullValueHandling.Ignore)]
        public string RelatedResource { get; set; }
        /// <summary>
        /// Null is omitted, while an empty list is written as [].
        /// </summary>
        [JsonProperty("resources", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> Resources { get; set; }
        [JsonProperty("registerKey", NullValueHandling = NullValueHandling.Ignore)]
        public string RegisterKey { get; set; }
    }

    /// <summary>
    /// shallowCopies must not be an explicit null when read back; cseCategorySuffix is omitted when
    /// null.
    /// </summary>
    public class ShallowCopyBody
    {
        [JsonProperty("shallowCopies", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ShallowCopy> ShallowCopies { get; set; }
        [JsonProperty("cseCategorySuffix", NullValueHandling = NullValueHandling.Ignore)]
        public string CseCategorySuffix { get; set; }
    }
}
