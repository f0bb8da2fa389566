/*
 * Describes one drawing centerline for JSON: its centerline type, the curve type of its geometry,
 * its style name and its visibility, each of which can stay null when unset.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class CenterlineInfo : ObjectInfo
{
    public CenterlineInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("centerlineType")]
    public CenterlineTypeEnum? CenterlineType { get; set; }

    /// <summary>
    /// Uses the same CurveTypeEnum as EdgeInfo.CurveType, so both report curve kinds on one scale.
    /// </summary>
    [JsonPropertyName("geometryType")]
    public CurveTypeEnum? GeometryType { get; set; }

    [JsonPropertyName("styleName")]
    public string? StyleName { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }
}
