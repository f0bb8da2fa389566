using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a transition symbol on a drawing sheet.</summary>
public class TransitionSymbolInfo : ObjectInfo
{
    /// <summary>
    /// Each indication area has a second field with a "2" suffix in its JSON name; both are
    /// separate strings. SeveralTolerancedFeaturesIndication is a nullable int, not a flag, and
    /// IndicationType serializes null when unset.
    /// </summary>
    public TransitionSymbolInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Position</summary>
    [JsonPropertyName("position")]
    public string Position { get; set; }

    /// <summary>Center main indication area</summary>
    [JsonPropertyName("centerMainIndicationArea")]
    public string CenterMainIndicationArea { get; set; }

    /// <summary>Second center text</summary>
    [JsonPropertyName("centerMainIndicationArea2")]
    public string CenterMainIndicationArea2 { get; set; }

    /// <summary>Combined maximum and least material</summary>
    [JsonPropertyName("combinedMaximumAndLeastMaterial")]
    public bool? CombinedMaximumAndLeastMaterial { get; set; }

    /// <summary>Lower main indication area</summary>
    [JsonPropertyName("lowerMainIndicationArea")]
    public string LowerMainIndicationArea { get; set; }

    /// <summary>Lower text 2</summary>
    [JsonPropertyName("lowerMainIndicationArea2")]
    public string LowerMainIndicationArea2 { get; set; }

    /// <summary>Upper main indication area</summary>
    [JsonPropertyName("upperMainIndicationArea")]
    public string UpperMainIndicationArea { get; set; }

    /// <summary>Second upper text</summary>
    [JsonPropertyName("upperMainIndicationArea2")]
    public string UpperMainIndicationArea2 { get; set; }

    /// <summary>Type of the transition symbol.</summary>
    [JsonPropertyName("indicationType")]
    public TransitionSymbolIndicationTypeEnum? IndicationType { get; set; }

    /// <summary>Several tolerated features indication</summary>
    [JsonPropertyName("severalTolerancedFeaturesIndication")]
    public int? SeveralTolerancedFeaturesIndication { get; set; }

    /// <summary>Style name</summary>
    [JsonPropertyName("styleName")]
    public string StyleName { get; set; }
}
