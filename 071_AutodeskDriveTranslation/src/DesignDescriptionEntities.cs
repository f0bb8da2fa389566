/*
 * Turns a design-description JSON string into the derivatives client's DesignDescription object
 * graph in two stages. System.Text.Json first fills the entity classes here, whose
 * JsonPropertyName attributes mirror the payload's camel-case keys. Each entity's ToDerivativeObj
 * then copies its scalars and calls ToDerivativeObj on its children, cascading root, description,
 * graphs, objects, references, relationships. Free-form JSON held as JsonObject is bridged to a
 * Newtonsoft JObject by re-serializing it as text. Parse wraps both stages and turns any exception
 * it sees into a null result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.Json.Nodes;

namespace Autodesk.DriveTranslation
{
    //as System.Text.Json is not supporting case insensitive properites. https://github.com/dotnet/runtime/issues/67699
    internal static class DesignDescriptionParser
    {
        /// <summary>
        /// Returns null rather than throwing for a null or malformed string, a type mismatch such
        /// as a string where an int id is expected, or an error raised while converting the root
        /// and description.
        /// </summary>
        public static Autodesk.Derivatives.Client.Entities.DesignDescription.DesignDescriptionRoot Parse(string rawJson)
        {
            try
            {
                // Only keys named by a JsonPropertyName attribute fill a property; other keys in
                // the payload are ignored, and absent keys leave the property at its default
                // (null, or 0 for the int ids).
                var rootEntity = System.Text.Json.JsonSerializer.Deserialize<DesignDescriptionRootEntity>(rawJson);
                // The literal JSON text null deserializes to a null root, which the
                // null-conditional passes on as a null result.
                return rootEntity?.ToDerivativeObj();
            }
            catch(System.Exception)
            {
                return null;
            }
        }
    }

    //Entities used to deserialize Cloud DesignDescription string to C# object
    public class DesignDescriptionRootEntity
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("version")]
        public string Version { get; set; }

        [JsonPropertyName("designDescription")]
        public DesignDescriptionEntity DesignDescription { get; set; }

        public Autodesk.Derivatives.Client.Entities.DesignDescription.DesignDescriptionRoot ToDerivativeObj()
        {
            // A missing designDescription key leaves DesignDescription null, and the converted
            // root then carries a null description instead of failing.
            return new Autodesk.Derivatives.Client.Entities.DesignDescription.DesignDescriptionRoot()
            {
                Name = this.Name,
                Version = this.Version,
                DesignDescription = this.DesignDescription?.ToDerivativeObj()
            };
        }
    }

    public class DesignDescriptionEntity
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("currentVersion")]
        public string CurrentVersion { get; set; }

        [JsonPropertyName("designGraphs")]
        public IEnumerable<DesignGraphEntity> DesignGraphs { get; set; }

        public Autodesk.Derivatives.Client.Entities.DesignDescription.DesignDescription ToDerivativeObj()
        {
            var res = new Autodesk.Derivatives.Client.Entities.DesignDescription.DesignDescription()
            {
                Id = this.Id,
                Name = this.Name,
                CurrentVersion = this.CurrentVersion,
            };
            // Select is deferred, so the graph conversions run each time the caller enumerates
            // DesignGraphs, after Parse has returned and outside its try block; an absent
            // designGraphs key leaves the result's DesignGraphs null.
            res.DesignGraphs = DesignGraphs?.Select(x => x.ToDerivativeObj());
            return res;
        }
    }

    public class DesignGraphEntity
    {
        [JsonPropertyName("creationDate")]
        public string CreationDate { get; set; }

        [JsonPropertyName("creatingService")]
        public string CreatingService { get; set; }

        [JsonPropertyName("rootIds")]
        public IEnumerable<int> RootIds { get; set; }

        [JsonPropertyName("designObjectRefs")]
        public IEnumerable<DesignObjectEntity> DesignObjectRefs { get; set; }

        [JsonPropertyName("designObjects")]
        public IEnumerable<DesignObjectEntity> DesignObjects { get; set; }

        public Autodesk.Derivatives.Client.Entities.DesignDescription.DesignGraph ToDerivativeObj()
        {
            var res = new Autodesk.Derivatives.Client.Entities.DesignDescription.DesignGraph()
            {
                CreationDate = this.CreationDate,
                CreatingService = this.CreatingService,
                RootIds = this.RootIds,
            };
            // Refs and objects share DesignObjectEntity and its conversion; each stays null when
            // its key is absent and converts lazily, as the graphs do.
            res.DesignObjectRefs = DesignObjectRefs?.Select(x => x.ToDerivativeObj());
            res.DesignObjects = DesignObjects?.Select(x => x.ToDerivativeObj());
            return res;
        }
    }

    public class DesignObjectEntity
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("version")]
        public int Version { get; set; }

        [JsonPropertyName("about")]
        public string About { get; set; }

        [JsonPropertyName("lineage")]
        public string Lineage { get; set; }

        [JsonPropertyName("from")]
        public string From { get; set; }

        [JsonPropertyName("relativePath")]
        public string RelativePath { get; set; }

        [JsonPropertyName("downloadAs")]
        public string DownloadAs { get; set; }

        [JsonPropertyName("friendlyName")]
        public string FriendlyName { get; set; }

        [JsonPropertyName("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable, so an absent zipped key stays null and is copied through as null, distinct
        /// from an explicit false.
        /// </summary>
        [JsonPropertyName("zipped")]
        public bool? Zipped { get; set; }

        [JsonPropertyName("rootFile")]
        public string RootFile { get; set; }

        [JsonPropertyName("contentType")]
        public string ContentType { get; set; }

        /// <summary>
        /// Kept as a raw JsonObject so nested content of any shape survives deserialization;
        /// ToDerivativeObj hands it on as a Newtonsoft JObject.
        /// </summary>
        [JsonPropertyName("shareInfo")]
        public JsonObject ShareInfo { get; set; }

        [JsonPropertyName("references")]
        public IEnumerable<ReferenceEntity> References { get; set; }

        [JsonPropertyName("metadata")]
        public JsonObject Metadata { get; set; }

        public Autodesk.Derivatives.Client.Entities.DesignDescription.DesignObject ToDerivativeObj()
        {
            var res = new Autodesk.Derivatives.Client.Entities.DesignDescription.DesignObject()
            {
                Id = this.Id,
                Version = this.Version,
                About = this.About,
                Lineage = this.Lineage,
                From = this.From,
                RelativePath = this.RelativePath,
                DownloadAs = this.DownloadAs,
                FriendlyName = this.FriendlyName,
                DisplayName = this.DisplayName,
                Zipped = this.Zipped,
                RootFile = this.RootFile,
                ContentType = this.ContentType,
            };
            res.References = References?.Select(x => x.ToDerivativeObj());
            // Bridges the two JSON libraries by writing the System.Text.Json node to text and
            // parsing that with Newtonsoft; an absent object becomes "{}", so ShareInfo and
            // Metadata on the result are an empty JObject, never null.
            res.ShareInfo = Newtonsoft.Json.Linq.JObject.Parse(ShareInfo?.ToJsonString() ?? "{}");
            res.Metadata = Newtonsoft.Json.Linq.JObject.Parse(Metadata?.ToJsonString() ?? "{}");
            return res;
        }
    }

    public class ReferenceEntity
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("ids")]
        public IEnumerable<int> Ids { get; set; }

        [JsonPropertyName("relationships")]
        public IEnumerable<RelationshipEntity> Relationships { get; set; }

        public Autodesk.Derivatives.Client.Entities.DesignDescription.Reference ToDerivativeObj()
        {
            var res = new Autodesk.Derivatives.Client.Entities.DesignDescription.Reference()
                { Type = Type, Ids = Ids };
            // Ids is handed over as the same sequence, while relationships convert lazily like the
            // other collections.
            res.Relationships = Relationships?.Select(x => x.ToDerivativeObj());
            return res;
        }
    }

    public class RelationshipEntity
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        //Note: Changed to JSONObject type during the migratation from Newtonsoft to System.Text.Json.
        [JsonPropertyName("metadata")]
        public JsonObject Metadata { get; set; }
        /// <summary>
        /// Id is copied directly; Metadata uses the same text round-trip as DesignObjectEntity, so
        /// a missing metadata key yields an empty JObject.
        /// </summary>
        public Autodesk.Derivatives.Client.Entities.DesignDescription.Relationship ToDerivativeObj()
        {
            return new Autodesk.Derivatives.Client.Entities.DesignDescription.Relationship()
            {
                Id = this.Id,
                //Note: Changed to JSONObject type during the migratation from Newtonsoft to System.Text.Json.
                Metadata = Newtonsoft.Json.Linq.JObject.Parse(Metadata?.ToJsonString() ?? "{}"),
            };
        }
    }
}
