using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a curve segment belonging to a drawing view, a sketch, or a sketch block derived from a drawing view or other derived input.</summary>
public class DrawingCurveSegmentInfo : ObjectInfo
{
    /// <summary>
    /// GeometryType is the secondary curve type as a nullable enum. HiddenLine and Visible are
    /// separate nullable flags.
    /// </summary>
    public DrawingCurveSegmentInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>The secondary geometry type of this drawing curve segment.</summary>
    [JsonPropertyName("geometryType")]
    public Curve2dTypeEnum? GeometryType { get; set; }

    /// <summary>Hidden line</summary>
    [JsonPropertyName("hiddenLine")]
    public bool? HiddenLine { get; set; }

    /// <summary>Visible</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }
}
