/*
 * Describes one model edge for JSON: its curve type, how many faces it touches and its tolerance,
 * all nullable.
 */
using System.Text.Json.Serialization;

using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

public class EdgeInfo : ObjectInfo
{
    /// <summary>
    /// The global:: prefix makes Inventor resolve to the top-level Inventor namespace rather than
    /// to Autodesk.Inventor from the enclosing namespace.
    /// </summary>
    public EdgeInfo(global::Inventor.ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("curveType")]
    public CurveTypeEnum? CurveType { get; set; }

    [JsonPropertyName("faceCount")]
    public int? FaceCount { get; set; }

    [JsonPropertyName("tolerance")]
    public double? Tolerance { get; set; }

}
