/*
 * Holds the outcome of running, or only checking, a rule as JSON under fixed snake_case keys.
 * Success and RuleName are the only non-nullable members. Every other field can be null, and the
 * code that fills the result chooses which ones to set.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The outcome of running (or only checking) a rule.</summary>
public class RunRuleResult
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("rule_name")]
    public string RuleName { get; set; }

    [JsonPropertyName("is_active")]
    public bool? IsActive { get; set; }

    /// <summary>
    /// CheckedOnly, CheckSucceeded and FlaggedItems together describe a check; nothing in this
    /// class ties them to Success.
    /// </summary>
    [JsonPropertyName("checked_only")]
    public bool? CheckedOnly { get; set; }

    [JsonPropertyName("check_succeeded")]
    public bool? CheckSucceeded { get; set; }

    [JsonPropertyName("flagged_items")]
    public List<string>? FlaggedItems { get; set; }

    /// <summary>
    /// CompileRequired, CompileSucceeded and CompileErrors are separate nullable fields. Nothing
    /// here keeps them consistent, for example errors alongside a success flag.
    /// </summary>
    [JsonPropertyName("compile_required")]
    public bool? CompileRequired { get; set; }

    [JsonPropertyName("compile_succeeded")]
    public bool? CompileSucceeded { get; set; }

    [JsonPropertyName("compile_errors")]
    public List<CompileErrorInfo>? CompileErrors { get; set; }

    [JsonPropertyName("run_async")]
    public bool? RunAsync { get; set; }

    [JsonPropertyName("execution_time_ms")]
    public long? ExecutionTimeMs { get; set; }

    [JsonPropertyName("error")]
    public string? Error { get; set; }

    [JsonPropertyName("error_line_number")]
    public int? ErrorLineNumber { get; set; }

    [JsonPropertyName("error_type")]
    public string? ErrorType { get; set; }

    [JsonPropertyName("log_messages")]
    public List<string>? LogMessages { get; set; }

    [JsonPropertyName("document_modified")]
    public bool? DocumentModified { get; set; }
}
