/*
 * Holds the outcome of running iLogic code as JSON under fixed snake_case keys. Only Success is a
 * non-nullable value. Every other field can be null and is set independently of it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The outcome of running iLogic code.</summary>
public class ILogicExecutionResult
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("executed_code")]
    public string? ExecutedCode { get; set; }

    [JsonPropertyName("run_async")]
    public bool? RunAsync { get; set; }

    /// <summary>
    /// ExecutionTimeMs is a nullable long; its key names milliseconds as the unit.
    /// </summary>
    [JsonPropertyName("execution_time_ms")]
    public long? ExecutionTimeMs { get; set; }

    [JsonPropertyName("error")]
    public string? Error { get; set; }

    /// <summary>
    /// ErrorLineNumber, ErrorType and Error are separate nullable fields; nothing in this class
    /// ties them to Success.
    /// </summary>
    [JsonPropertyName("error_line_number")]
    public int? ErrorLineNumber { get; set; }

    [JsonPropertyName("error_type")]
    public string? ErrorType { get; set; }

    [JsonPropertyName("log_messages")]
    public List<string>? LogMessages { get; set; }

    [JsonPropertyName("document_modified")]
    public bool? DocumentModified { get; set; }
}
