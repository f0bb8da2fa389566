/*
 * Models a design description document for Json.NET: a root wrapper with optional name and version
 * around a required description, which holds an id, a name, an optional current version and a list
 * of design graphs, each with root ids and design objects. Required.Always makes deserialization
 * fail when those keys are missing or null, while DefaultValueHandling.Ignore leaves the optional
 * ones out of written JSON when they hold null.
 */
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Autodesk.Derivatives.Client.Entities.DesignDescription
{
    public class DesignDescription
    {
        [JsonProperty("id", Required = Required.Always)]
        public string Id { get; set; }
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }
        [JsonProperty("currentVersion", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string CurrentVersion { get; set; }
        [JsonProperty("designGraphs", Required = Required.Always)]
        public IEnumerable<DesignGraph> DesignGraphs { get; set; }
    }

    public class DesignDescriptionRoot 
    {
        [JsonProperty("name", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name { get; set; }
        [JsonProperty("version", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Version { get; set; }
        [JsonProperty("designDescription", Required = Required.Always)]
        public DesignDescription DesignDescription { get; set; }
    }

    public class DesignGraph
    {
        [JsonProperty("creationDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string CreationDate { get; set; }
        [JsonProperty("creatingService", Required = Required.Always)]
        public string CreatingService { get; set; }
        [JsonProperty("rootIds", Required = Required.Always)]
        public IEnumerable<int> RootIds { get; set; }
        /// <summary>
        /// designObjectRefs is optional and uses the same DesignObject type as the required
        /// designObjects list.
        /// </summary>
        [JsonProperty("designObjectRefs", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IEnumerable<DesignObject> DesignObjectRefs { get; set; }
        [JsonProperty("designObjects", Required = Required.Always)]
        public IEnumerable<DesignObject> DesignObjects { get; set; }
    }
}
