using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>The outcome of a Python script run.</summary>
public class PythonExecResult
{
    /// <summary>
    /// The JSON names are what clients read; changing an attribute string changes the output even
    /// if the property keeps its name.
    /// </summary>
    [JsonPropertyName("exit_code")]
    public int ExitCode { get; set; }

    [JsonPropertyName("script_path")]
    public string ScriptPath { get; set; }

    /// <summary>
    /// Nullable, so "not set" stays apart from false or zero.
    /// </summary>
    [JsonPropertyName("run_async")]
    public bool? RunAsync { get; set; }

    [JsonPropertyName("process_id")]
    public int? ProcessId { get; set; }

    [JsonPropertyName("std_out")]
    public string? StdOut { get; set; }

    [JsonPropertyName("std_err")]
    public string? StdErr { get; set; }

    [JsonPropertyName("duration_ms")]
    public long DurationMs { get; set; }

    [JsonPropertyName("timed_out")]
    public bool TimedOut { get; set; }
}
