using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>One compile error of a rule, at the user's line number.</summary>
public class CompileErrorInfo
{
    [JsonPropertyName("source_name")]
    public string? SourceName { get; set; }

    [JsonPropertyName("line_number")]
    public int LineNumber { get; set; }

    [JsonPropertyName("error_number")]
    public string ErrorNumber { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; }
}
