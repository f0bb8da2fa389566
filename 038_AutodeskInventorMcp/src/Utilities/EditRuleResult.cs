/*
 * Describes an edited iLogic rule as JSON under fixed snake_case keys, with the changes given as a
 * list of text entries.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The changes that edit_ilogic_rule made to a rule.</summary>
public class EditRuleResult
{
    [JsonPropertyName("document")]
    public string? Document { get; set; }

    [JsonPropertyName("rule_name")]
    public string RuleName { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("directory")]
    public string? Directory { get; set; }

    /// <summary>
    /// Changes has no initializer, so it stays null until the code that fills the result assigns a
    /// list.
    /// </summary>
    [JsonPropertyName("changes")]
    public List<string> Changes { get; set; }
}
