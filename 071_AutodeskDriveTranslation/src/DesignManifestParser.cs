using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DriveTranslation
{
    /// <summary>
    /// parse the rawJson string and get the needed DesignManifestItem by conditions;
    /// </summary>
    internal sealed class DesignManifestParser
    {
        /// <summary>
        /// Parse the JToken from a JSON string and find the DesignManifestItems by conditions.
        /// </summary>
        /// <param name="rawJson">the raw json string returned from the service </param>
        /// <param name="exportType">the exportType need to get, such as 'stp'</param>
        /// <param name="optionsIdentifer">the options id which also be a identifier for options in the manifest </param>
        /// <returns></returns>
        public static IEnumerable<DesignManifestItem> Parse(string rawJson, string exportType = null, string optionsIdentifer = null)
        {
            // Null filters match everything; a non-null exportType is compared ignoring case, but
            // optionsIdentifer must match exactly.
            var manifestItems = new List<DesignManifestItem>();
            // A non-object root such as an array returns an empty list; invalid JSON throws from
            // JToken.Parse instead.
            var root = JToken.Parse(rawJson) as JObject;
            if (root == null)
            {
                return manifestItems;
            }

            //get the resources object which contains the information to export
            //the type equals resource member in the manifest.json is the resource item
            var resources = new List<JObject>();
            // Collects resource nodes depth first, in document order.
            FindResources(root, ref resources);
            foreach (var res in resources)
            {
                var item = DesignManifestItem.Parse(res);
                if (item != null)
                {
                    if (exportType == null || string.Equals(item.Role, exportType, System.StringComparison.OrdinalIgnoreCase))
                    {
                        if(optionsIdentifer == null || item.OptionsKey == optionsIdentifer)
                        {
                            manifestItems.Add(item);
                        }
                    }
                }
            }
            return manifestItems;
        }

        /// <summary>
        /// Search the items with 'type:'resource''
        /// </summary>
        /// <param name="target">the root JObject which searched from</param>
        /// <param name="resources">the list object saved the result of the matching</param>
        private static void FindResources(JObject target, ref List<JObject> resources)
        {
            if (target == null)
            {
                return;
            }
            bool isTypeResource = false;
            JArray children = null;
            foreach (var p in target.Properties())
            {
                // Children is remembered but not acted on until the loop ends, so property order
                // does not matter.
                if (p.Name.Equals("children", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.Array)
                {
                    children = p.Value as JArray;
                    continue;
                }

                if (p.Name.Equals("type", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String &&
                    string.Equals(p.Value.ToObject<string>(), "resource", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Stopping early is fine because a resource node's children are ignored
                    // anyway.
                    isTypeResource = true;
                    break;
                }
            }

            if (isTypeResource)
            {
                resources.Add(target);
            }
            else if (children != null && children.Any())
            {
                foreach (var child in children)
                {
                    // Non-object array entries become null and are skipped by the guard at the
                    // top.
                    FindResources(child as JObject, ref resources);
                }
            }
        }
    }

    /// <summary>
    /// Export manifest item for Design Description handler
    /// </summary>
    internal sealed class DesignManifestItem
    {
        /// <summary>
        /// related to JSON member `status`
        /// </summary>
        public string Status { set; get; }

        /// <summary>
        /// related to JSON member `progress`
        /// </summary>
        public string Progress { set; get; }

        /// <summary>
        /// related to JSON member `role`
        /// </summary>
        public string Role { set; get; }

        /// <summary>
        /// related to JSON member `urn`
        /// </summary>
        public string Urn { set; get; }

        /// <summary>
        /// related to JSON member `advanced_options_id`
        /// </summary>
        public string OptionsKey { set; get; }
        /// <summary>
        /// The same key is written into the advanced options sent with the request and read back
        /// from the manifest, which lets a result be matched to its request.
        /// </summary>
        public const string advanced_options_key = "advanced_options_id";

        /// <summary>
        /// parse the JSON object to DesignManifestItem;
        /// </summary>
        /// <param name="jsonObject"></param>
        /// <returns></returns>
        public static DesignManifestItem Parse(JObject jsonObject)
        {
            if (jsonObject == null)
            {
                return null;
            }
            var res = new DesignManifestItem();
            foreach (var p in jsonObject.Properties())
            {
                if(p.Name.Equals("status", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String)
                {
                    res.Status = p.Value.ToObject<string>();
                }
                else if(p.Name.Equals("progress", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String)
                {
                    res.Progress = p.Value.ToObject<string>();
                }
                else if (p.Name.Equals("role", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String)
                {
                    res.Role = p.Value.ToObject<string>();
                }
                else if (p.Name.Equals("urn", System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String)
                {
                    res.Urn = p.Value.ToObject<string>();
                }
                else if (p.Name.Equals(DesignManifestItem.advanced_options_key, System.StringComparison.OrdinalIgnoreCase) &&
                    p.Value.Type == JTokenType.String)
                {
                    res.OptionsKey = p.Value.ToObject<string>();
                }
            }
            return res;
        }
    }
}
