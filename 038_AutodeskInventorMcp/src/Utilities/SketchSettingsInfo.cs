/*
 * Holds sketch grid and display settings for JSON: X and Y snap spacing, grid line and snap
 * counts, and line weight display.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class SketchSettingsInfo : ObjectInfo
{
    /// <summary>
    /// Snap spacings are strings, so units or formatting can stay in the text.
    /// </summary>
    [JsonPropertyName("xSnapSpacing")]
    public string? XSnapSpacing { get; set; }
    [JsonPropertyName("ySnapSpacing")]
    public string? YSnapSpacing { get; set; }
    /// <summary>
    /// The counts are nullable ints with no range checks in this class.
    /// </summary>
    [JsonPropertyName("minorLinesPerMajorGridLine")]
    public int? MinorLinesPerMajorGridLine { get; set; }
    [JsonPropertyName("snapsPerMinorGrid")]
    public int? SnapsPerMinorGrid { get; set; }
    [JsonPropertyName("displayLineWeights")]
    public bool? DisplayLineWeights { get; set; }
    [JsonPropertyName("lineWeightType")]
    public string? LineWeightType { get; set; }
}
