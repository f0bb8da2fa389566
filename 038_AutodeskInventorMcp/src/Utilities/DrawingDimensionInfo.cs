using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a dimension in a drawing document.</summary>
public class DrawingDimensionInfo : ObjectInfo
{
    /// <summary>
    /// Every value property is nullable, so a dimension whose value could not be read serializes
    /// null instead of zero or false. ModelValue and OverrideModelValue are separate fields;
    /// ModelValueOverridden records which one applies. Precision and TolerancePrecision are
    /// independent counts.
    /// </summary>
    public DrawingDimensionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Type of the dimension.</summary>
    [JsonPropertyName("dimensionType")]
    public DimensionTypeEnum? DimensionType { get; set; }

    /// <summary>Visible</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>Style name.</summary>
    [JsonPropertyName("styleName")]
    public string StyleName { get; set; }

    /// <summary>Hide value.</summary>
    [JsonPropertyName("hideValue")]
    public bool? HideValue { get; set; }

    /// <summary>Model value shown in the dimension text.</summary>
    [JsonPropertyName("modelValue")]
    public double? ModelValue { get; set; }

    /// <summary>Override model value. Overrides the value that is modified on this dimension via the Model Value property.</summary>
    [JsonPropertyName("overrideModelValue")]
    public double? OverrideModelValue { get; set; }

    /// <summary>Is the model dimension assigned to an inspection dimension?</summary>
    [JsonPropertyName("isInspectionDimension")]
    public bool? IsInspectionDimension { get; set; }

    /// <summary>Overridden or not.</summary>
    [JsonPropertyName("modelValueOverridden")]
    public bool? ModelValueOverridden { get; set; }

    /// <summary>The precision for the dimension value</summary>
    [JsonPropertyName("precision")]
    public int? Precision { get; set; }

    /// <summary>The precision for the dimension tolerance value</summary>
    [JsonPropertyName("tolerancePrecision")]
    public int? TolerancePrecision { get; set; }
}
