using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Batch result for set-component-state.
/// Returns counts and detailed results for each occurrence.
/// </summary>
public class SetComponentState
{
    /// <summary>Total number of occurrences requested</summary>
    [JsonPropertyName("totalRequested")]
    public int TotalRequested { get; set; }

    /// <summary>Number of occurrences successfully modified</summary>
    [JsonPropertyName("successCount")]
    public int SuccessCount { get; set; }

    /// <summary>Number of occurrences that failed</summary>
    [JsonPropertyName("failureCount")]
    public int FailureCount { get; set; }

    /// <summary>Detailed results for each occurrence</summary>
    [JsonPropertyName("results")]
    public List<ComponentModification> Results { get; set; } = [];
}
