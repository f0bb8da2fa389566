using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a surface texture symbol on a drawing sheet.</summary>
public class SurfaceTextureSymbolInfo : ObjectInfo
{
    /// <summary>
    /// LayDirection and SurfaceTextureType are non-nullable enums, so they always serialize, with
    /// the default value when never set. Roughness, sampling length, allowance and waviness are
    /// kept as strings, keeping their displayed text rather than parsed numbers; the flags are
    /// nullable.
    /// </summary>
    public SurfaceTextureSymbolInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Style name</summary>
    [JsonPropertyName("styleName")]
    public string StyleName { get; set; }

    /// <summary>Secondary production method as text</summary>
    [JsonPropertyName("additionalProductionMethod")]
    public string AdditionalProductionMethod { get; set; }

    /// <summary>AdditionalRoughness</summary>
    [JsonPropertyName("additionalRoughness")]
    public string AdditionalRoughness { get; set; }

    /// <summary>Secondary sampling length</summary>
    [JsonPropertyName("additionalSamplingLength")]
    public string AdditionalSamplingLength { get; set; }

    /// <summary>All around symbol</summary>
    [JsonPropertyName("allAroundSymbol")]
    public bool? AllAroundSymbol { get; set; }

    /// <summary>Force tail</summary>
    [JsonPropertyName("forceTail")]
    public bool? ForceTail { get; set; }

    /// <summary>Lay direction of the indication</summary>
    [JsonPropertyName("layDirection")]
    public LayDirectionTypeEnum LayDirection { get; set; }

    /// <summary>Machining allowance</summary>
    [JsonPropertyName("machiningAllowance")]
    public string MachiningAllowance { get; set; }

    /// <summary>Majority rule</summary>
    [JsonPropertyName("majority")]
    public bool? Majority { get; set; }

    /// <summary>Minimum roughness</summary>
    [JsonPropertyName("minimumRoughness")]
    public string MinimumRoughness { get; set; }

    /// <summary>MaximumRoughness</summary>
    [JsonPropertyName("maximumRoughness")]
    public string MaximumRoughness { get; set; }

    /// <summary>Position</summary>
    [JsonPropertyName("position")]
    public string Position { get; set; }

    /// <summary>Production method as text.</summary>
    [JsonPropertyName("productionMethod")]
    public string ProductionMethod { get; set; }

    /// <summary>SamplingLength</summary>
    [JsonPropertyName("samplingLength")]
    public string SamplingLength { get; set; }

    /// <summary>Surface texture type</summary>
    [JsonPropertyName("surfaceTextureType")]
    public SurfaceTextureTypeEnum SurfaceTextureType { get; set; }

    /// <summary>Surface waviness as text</summary>
    [JsonPropertyName("surfaceWaviness")]
    public string SurfaceWaviness { get; set; }
}
