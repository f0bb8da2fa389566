/*
 * Holds the rules and forms that a listing found as JSON under fixed snake_case keys, with each
 * rule as a RuleInfo and each form as a FormInfo.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The rules and forms that list_ilogic_rules found.</summary>
public class RuleListResult
{
    [JsonPropertyName("document")]
    public string? Document { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("directories")]
    public List<string>? Directories { get; set; }

    /// <summary>
    /// RuleCount and FormCount are stored separately from Rules and Forms; nothing here derives
    /// them from the lists' lengths.
    /// </summary>
    [JsonPropertyName("rule_count")]
    public int RuleCount { get; set; }

    [JsonPropertyName("rules")]
    public List<RuleInfo> Rules { get; set; }

    [JsonPropertyName("form_count")]
    public int FormCount { get; set; }

    [JsonPropertyName("forms")]
    public List<FormInfo>? Forms { get; set; }
}
