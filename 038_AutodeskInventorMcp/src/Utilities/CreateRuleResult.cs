/*
 * Holds the outcome of creating an iLogic rule, written out as JSON under the keys that each
 * JsonPropertyName sets. Changing one of those key strings changes the contract that clients read.
 * The class has no logic and reuses CompileErrorInfo for each compile error.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The rule that create_ilogic_rule made, with its compile outcome.</summary>
public class CreateRuleResult
{
    [JsonPropertyName("document")]
    public string? Document { get; set; }

    [JsonPropertyName("rule_name")]
    public string RuleName { get; set; }

    [JsonPropertyName("action")]
    public string Action { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("directory")]
    public string? Directory { get; set; }

    [JsonPropertyName("full_path")]
    public string? FullPath { get; set; }

    [JsonPropertyName("is_manually_added")]
    public bool? IsManuallyAdded { get; set; }

    /// <summary>
    /// CompileSuccess is a nullable bool, so null is a separate value from false. CompileErrors is
    /// also nullable and can be null or hold a list.
    /// </summary>
    [JsonPropertyName("compile_success")]
    public bool? CompileSuccess { get; set; }

    [JsonPropertyName("compile_errors")]
    public List<CompileErrorInfo>? CompileErrors { get; set; }
}
