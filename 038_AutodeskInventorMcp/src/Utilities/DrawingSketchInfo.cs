using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a sketch on a drawing sheet.</summary>
public class DrawingSketchInfo : ObjectInfo
{
    /// <summary>
    /// The three counts are nullable, so an unread count serializes null rather than zero.
    /// ConstraintStatus is a nullable enum and serializes null when unread.
    /// </summary>
    public DrawingSketchInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates the constraint status of the sketch.</summary>
    [JsonPropertyName("constraintStatus")]
    public ConstraintStatusEnum? ConstraintStatus { get; set; }

    /// <summary>The number of sketch entities (geometries) in the sketch.</summary>
    [JsonPropertyName("sketchEntityCount")]
    public int? SketchEntityCount { get; set; }

    /// <summary>The number of dimensional constraints/dimensions in the sketch.</summary>
    [JsonPropertyName("dimensionConstraintCount")]
    public int? DimensionConstraintCount { get; set; }

    /// <summary>The number of geometric constraints in the sketch.</summary>
    [JsonPropertyName("geometricConstraintCount")]
    public int? GeometricConstraintCount { get; set; }

    /// <summary>Visible</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }
}
