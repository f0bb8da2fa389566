using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>The outcome of changing the state of one occurrence.</summary>
public class ComponentModification
{
    [JsonPropertyName("occurrencePath")]
    public string OccurrencePath { get; set; } = "";

    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; } = "";
}
