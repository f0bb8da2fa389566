using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents an edge symbol on a drawing sheet.</summary>
public class EdgeSymbolInfo : ObjectInfo
{
    /// <summary>
    /// Edges is one string, not a list, so any split-curve list must be flattened to text before
    /// serialization. The value fields are strings too, so they keep their display text. Nullable
    /// flags serialize null when unread.
    /// </summary>
    public EdgeSymbolInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Position</summary>
    [JsonPropertyName("position")]
    public string Position { get; set; }

    /// <summary>Type of the edge symbol.</summary>
    [JsonPropertyName("indicationType")]
    public EdgeSymbolIndicationTypeEnum? IndicationType { get; set; }

    /// <summary>Range of values</summary>
    [JsonPropertyName("rangeOfValues")]
    public bool? RangeOfValues { get; set; }

    /// <summary>Reference to ISO</summary>
    [JsonPropertyName("referenceToISO")]
    public bool? ReferenceToISO { get; set; }

    /// <summary>Azimuth defined</summary>
    [JsonPropertyName("sidesDefined")]
    public bool? SidesDefined { get; set; }

    /// <summary>JList of SplitCurves</summary>
    [JsonPropertyName("edges")]
    public string Edges { get; set; }

    /// <summary>Should be applied to all edges around profile</summary>
    [JsonPropertyName("statesOfAllEdgesAroundProfile")]
    public bool? StatesOfAllEdgesAroundProfile { get; set; }

    /// <summary>Style name</summary>
    [JsonPropertyName("styleName")]
    public string StyleName { get; set; }

    /// <summary>Lower value of undefined state</summary>
    [JsonPropertyName("undefinedValueLower")]
    public string UndefinedValueLower { get; set; }

    /// <summary>Horizontal value</summary>
    [JsonPropertyName("horizontalValue")]
    public string HorizontalValue { get; set; }

    /// <summary>Undefind state</summary>
    [JsonPropertyName("undefinedValue")]
    public string UndefinedValue { get; set; }

    /// <summary>Vertical value</summary>
    [JsonPropertyName("verticalValue")]
    public string VerticalValue { get; set; }
}
