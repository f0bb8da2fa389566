using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>A rule with its source, as read_ilogic_rule returns it.</summary>
public class ReadRuleResult
{
    [JsonPropertyName("document")]
    public string? Document { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("directory")]
    public string? Directory { get; set; }

    [JsonPropertyName("rule")]
    public RuleInfo Rule { get; set; }
}
