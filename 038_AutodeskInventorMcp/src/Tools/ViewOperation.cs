/*
 * Holds the outcome of a view change; only ViewName is serialized, while DocumentType and Details
 * are excluded from JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools;

public class ViewOperation
{
    [JsonPropertyName("viewName")]
    public string ViewName { get; set; }

    [JsonIgnore]
    public string DocumentType { get; set; }

    [JsonIgnore]
    public Dictionary<string, object> Details { get; set; } = new Dictionary<string, object>();
}
