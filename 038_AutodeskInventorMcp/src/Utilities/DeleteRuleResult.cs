/*
 * Holds the outcome of deleting an iLogic rule as JSON under fixed snake_case keys. FileDeleted is
 * a nullable bool, so it can hold null as well as true or false.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The rule that delete_ilogic_rule removed.</summary>
public class DeleteRuleResult
{
    [JsonPropertyName("document")]
    public string? Document { get; set; }

    [JsonPropertyName("rule_name")]
    public string RuleName { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("directory")]
    public string? Directory { get; set; }

    [JsonPropertyName("file_deleted")]
    public bool? FileDeleted { get; set; }
}
