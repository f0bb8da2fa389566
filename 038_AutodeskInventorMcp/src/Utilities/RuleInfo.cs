/*
 * Describes one iLogic rule as JSON under fixed snake_case keys. RuleListResult holds a list of
 * these and ReadRuleResult holds one. The rule's settings are nullable bools, so each can be null
 * as well as true or false.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>An iLogic rule as the rule tools list and read it: internal (in a document) or external (a file).</summary>
public class RuleInfo
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("file_name")]
    public string FileName { get; set; }

    /// <summary>
    /// Name, FileName, Location, FullPath and Directory are non-nullable strings with no
    /// initializer, so they stay null until assigned.
    /// </summary>
    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("full_path")]
    public string FullPath { get; set; }

    [JsonPropertyName("directory")]
    public string Directory { get; set; }

    [JsonPropertyName("is_manually_added")]
    public bool? IsManuallyAdded { get; set; }

    [JsonPropertyName("is_active")]
    public bool? IsActive { get; set; }

    [JsonPropertyName("automatic_on_param_change")]
    public bool? AutomaticOnParamChange { get; set; }

    [JsonPropertyName("fire_dependent_immediately")]
    public bool? FireDependentImmediately { get; set; }

    [JsonPropertyName("silent_operation")]
    public bool? SilentOperation { get; set; }

    [JsonPropertyName("is_codeblocks")]
    public bool? IsCodeblocks { get; set; }

    [JsonPropertyName("parameters_are_available")]
    public bool? ParametersAreAvailable { get; set; }

    /// <summary>
    /// ReferencedParameters, MatchedSnippets and Source are nullable. A null list is a separate
    /// value from an empty one, so callers must check for both.
    /// </summary>
    [JsonPropertyName("referenced_parameters")]
    public List<RuleParameterInfo>? ReferencedParameters { get; set; }

    [JsonPropertyName("matched_snippets")]
    public List<string>? MatchedSnippets { get; set; }

    [JsonPropertyName("source")]
    public string? Source { get; set; }
}
