using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>A parameter that an internal rule references directly (a change of it re-runs the rule).</summary>
public class RuleParameterInfo
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("is_read_only")]
    public bool IsReadOnly { get; set; }
}
