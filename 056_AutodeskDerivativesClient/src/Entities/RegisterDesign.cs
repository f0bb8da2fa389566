using Autodesk.Derivatives.Client.Entities.DesignDescription;
using Autodesk.Derivatives.Client.JsonConverters;
using Autodesk.Extensions.Json.Converters;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Autodesk.Derivatives.Client.Entities
{
    /// <summary>
    /// Body for registering a design. Every null property is left out of the JSON; DisallowNull
    /// only rejects an explicit null when reading. Design, DesignDescription and From are
    /// alternatives to one another, per their descriptions.
    /// </summary>
    public class RegisterDesignBody
    {
        /// <summary>
        /// Description: URN of the input design file. Must be a base64-unencoded resource URN. When the URN is provided, from parameter will be ignored (Design and From are mutually exclusive).
        /// </summary>
        [JsonProperty("design", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Design { get; set; }
        /// <summary>
        /// Description: An inline description of URN of a design description. Must be a base64-unencoded resource URN. When the URN is provided, from parameter will be ignored (DesignDescription and From are mutually exclusive). 
        /// </summary>
        [JsonProperty("designDescription", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DesignDescriptionRoot DesignDescription { get; set; }
        /// <summary>
        /// Kept out of the JSON body entirely.
        /// </summary>
        [JsonIgnore]
        public RegisterRegion Region { get; set; } 
        /// <summary>
        /// Description: A list of URNs of Derivative Service Objects that represent the input source files of the Register Design Job. Must be a base64-unencoded resource URN. Used when Design parameter is not provided (Design and From are mutually exclusive).
        /// </summary>
        [JsonConverter(typeof(FromBodyListValueConverter))]
        [JsonProperty("from", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<FromBody> From { get; set; }
        /// <summary>
        /// Description: Defines the source of the job. Source will be traced back to the service object and used for analytics 
        /// </summary>
        [JsonProperty("source", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; set; }
        /// <summary>
        /// Description: CODE200009792 - It is the concatenation of &quot;user id&quot; + &quot;/&quot; + &quot;application client id&quot;. This follows a standard for IDs provided by the Authentication API. For example: &quot;dkajlksdjfklfd&quot;. Not available for public release yet.
        /// </summary>
        [JsonProperty("owner", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Owner { get; set; }
        /// <summary>
        /// Description: This is only used with When files is a multi-file based (zip) and there is no proper extension to decide what type of a file we have.
        /// </summary>
        [JsonProperty("filename", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Filename { get; set; }
        /// <summary>
        /// Nullable so an unset value is omitted while an explicit false is still sent.
        /// </summary>
        [JsonProperty("zipped", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? Zipped { get; set; }
        /// <summary>
        /// Description: Base64-unencoded URN deployment reference of a root file in a multi-file group.
        /// </summary>
        [JsonProperty("rootFile", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string RootFile { get; set; }
        /// <summary>
        /// Description: Defines the channel to be used for this job. With Standard, the job will be sent for immediate registration.
        /// </summary>
        [JsonProperty("channel", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Channel { get; set; }
        [JsonConverter(typeof(JsonEnumStringConverter))]
        /// <summary>
        /// Description: Priority is only applicable to department CSE, and is ignored otherwise.
        /// </summary>
        [JsonProperty("priority", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public RegisterPriority? Priority { get; set; }
        /// <summary>
        /// Omitted when null, like the other optional fields.
        /// </summary>
        [JsonProperty("registerKey", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string RegisterKey { get; set; }
        [JsonProperty("cseCategorySuffix", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string CseCategorySuffix { get; set; }
        /// <summary>
        /// Written as a nested object keyed by format names such as "2dviewing"; null leaves it
        /// out.
        /// </summary>
        [JsonProperty("registerType", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public RegisterType RegisterType { get; set; }
    }

    /// <summary>
    /// Description: Specify details about the register type formats used in the Job.
    /// </summary>
    public class RegisterType
    {
        /// <summary>
        /// "__defaults__" holds settings shared across formats; each format entry is a free-form
        /// JObject passed through unchanged.
        /// </summary>
        [JsonProperty("__defaults__")]
        public Defaults Defaults { get; set; }
        [JsonProperty("2dviewing")]
        public JObject Viewing2D { get; set; }
        [JsonProperty("3dviewing")]
        public JObject Viewing3D { get; set; }
        [JsonProperty("xref")]
        public JObject Xref { get; set; }
        [JsonProperty("thumbnail")]
        public JObject Thumbnail { get; set; }
        [JsonProperty("metadata")]
        public JObject Metadata { get; set; }
        [JsonProperty("export")]
        public JObject Export { get; set; }
    }

    /// <summary>
    /// Fields have no JsonProperty names and bind by Newtonsoft's default case-insensitive name
    /// matching.
    /// </summary>
    public class RegisterDesignResponseBody : RestResponse
    {
        public string Scope { get; set; }
        public IList<string> RegisterType { get; set; }
        public IList<string> RegisterKeys { get; set; }
        public string Result { get; set; }
    }

    /// <summary>
    /// Pairs the response wrapper with its parsed body.
    /// </summary>
    public class RegisterDesignResult
    {
        public RegisterDesignResponse Response { get; set; }
        public RegisterDesignResponseBody Body { get; set; }
    }

    /// <summary>
    /// Query options are nullable so unset ones can be left off; Body is the JSON payload.
    /// </summary>
    public class RegisterDesignRequest
    {
        public bool? Force { get; set; }   
        public bool? ForceAll { get; set; }   
        public bool? Preview { get; set; }
        public StorageType? Storage { get; set; }
        public RegisterDesignBody Body { get; set; }
        public AcmSession AcmSession { get; set; }
    }
}
