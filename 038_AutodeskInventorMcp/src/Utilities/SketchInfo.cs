using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a sketch on a drawing sheet.</summary>
public class SketchInfo : ObjectInfo
{
    /// <summary>
    /// Every property is nullable or a string, so unread values serialize as null. HealthStatus is
    /// only meaningful when the sketch's lookup table identifier is set. The JSON name "OwnedBy"
    /// keeps its capital letter, unlike the other keys, so clients must match that case. OwnedBy is
    /// text, not an object reference.
    /// </summary>
    public SketchInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates the constraint status of the sketch. If the sketch is underconstrained, overconstrained, fully constrained or inconsistent.</summary>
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

    /// <summary>Consumed</summary>
    [JsonPropertyName("consumed")]
    public bool? Consumed { get; set; }

    /// <summary>Defer updates</summary>
    [JsonPropertyName("deferUpdates")]
    public bool? DeferUpdates { get; set; }

    /// <summary>Dimensions visible</summary>
    [JsonPropertyName("dimensionsVisible")]
    public bool? DimensionsVisible { get; set; }

    /// <summary>Indicates whether or not  a sketch is exported or not.</summary>
    [JsonPropertyName("exported")]
    public bool? Exported { get; set; }

    /// <summary>Indicates the health status of the sketch if the sketch's LookupTableIdentifier property is set.</summary>
    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    /// <summary>Is owned by feature</summary>
    [JsonPropertyName("isOwnedByFeature")]
    public bool? IsOwnedByFeature { get; set; }

    /// <summary>Indicates what the sketch is being owned by.</summary>
    [JsonPropertyName("OwnedBy")]
    public string OwnedBy { get; set; }

    /// <summary>Indicates whether or not the sketch is shared.</summary>
    [JsonPropertyName("shared")]
    public bool? Shared { get; set; }

    /// <summary>Indicates whether or not the sketch is visible.</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>Indicates whether of not a sketch is adaptive.</summary>
    [JsonPropertyName("adaptive")]
    public bool? Adaptive { get; set; }

    /// <summary>Indicates if the sketch is visible below the end of the part.</summary>
    [JsonPropertyName("visibleBelowEndOfPart")]
    public bool? VisibleBelowEndOfPart { get; set; }
}
