/*
 * Describes one drawing sheet for JSON: its orientation, size and status, the names of its title
 * block and border, and counts of its sketches, views, tables, parts lists, annotations, symbols,
 * blocks, client views and dimensions.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class SheetInfo : ObjectInfo
{
    public SheetInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Orientation, Size and Status are not nullable, so each is always written and holds the
    /// enum's zero value if never assigned.
    /// </summary>
    [JsonPropertyName("orientation")]
    public PageOrientationTypeEnum Orientation { get; set; }

    [JsonPropertyName("size")]
    public DrawingSheetSizeEnum Size { get; set; }

    [JsonPropertyName("status")]
    public DrawingSheetStatusBits Status { get; set; }

    /// <summary>
    /// Each count is a nullable int, so null (count not set) stays distinct from 0 (counted, none
    /// found).
    /// </summary>
    [JsonPropertyName("sketchCount")]
    public int? SketchCount { get; set; }

    [JsonPropertyName("drawingViewCount")]
    public int? DrawingViewCount { get; set; }

    /// <summary>
    /// Title block and border are given by name only, so they can be null when the sheet has none
    /// or the name was not read.
    /// </summary>
    [JsonPropertyName("titleBlockName")]
    public string? TitleBlockName { get; set; }

    [JsonPropertyName("borderName")]
    public string? BorderName { get; set; }

    [JsonPropertyName("holeTableCount")]
    public int? HoleTableCount { get; set; }

    [JsonPropertyName("revisionTableCount")]
    public int? RevisionTableCount { get; set; }

    [JsonPropertyName("customTableCount")]
    public int? CustomTableCount { get; set; }

    [JsonPropertyName("partsListCount")]
    public int? PartsListCount { get; set; }
    
    [JsonPropertyName("centerlineCount")]
    public int? CenterlineCount { get; set; }
    
    [JsonPropertyName("centermarkCount")]
    public int? CentermarkCount { get; set; }
    
    [JsonPropertyName("balloonCount")]
    public int? BalloonCount { get; set; }
    
    [JsonPropertyName("featureControlFrameCount")]
    public int? FeatureControlFrameCount { get; set; }
    
    [JsonPropertyName("surfaceTextureSymbolCount")]
    public int? SurfaceTextureSymbolCount { get; set; }
    
    [JsonPropertyName("sketchedSymbolCount")]
    public int? SketchedSymbolCount { get; set; }
    
    [JsonPropertyName("autocadBlockCount")]
    public int? AutoCADBlockCount { get; set; }
    
    /// <summary>
    /// The text property source is held as a string, unlike the counts around it.
    /// </summary>
    [JsonPropertyName("textPropertySource")]
    public string? TextPropertySource { get; set; }
    
    [JsonPropertyName("weldingSymbolCount")]
    public int? WeldingSymbolCount { get; set; }
    
    [JsonPropertyName("clientViewCount")]
    public int? ClientViewCount { get; set; }
    
    [JsonPropertyName("drawingDimensionCount")]
    public int? DrawingDimensionCount { get; set; }
}
