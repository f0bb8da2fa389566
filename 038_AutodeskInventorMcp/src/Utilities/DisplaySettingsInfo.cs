/*
 * Holds a snapshot of viewport display settings as JSON fields, covering shading mode, projection,
 * ray tracing, ground and object shadows, textures, silhouettes, edge color and dimming. Every
 * property is nullable, so a caller fills only what it reads and leaves the rest null.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// There is no constructor, so construction goes through a parameterless ObjectInfo constructor,
/// unlike the subclasses that pass a type and a name.
/// </summary>
public class DisplaySettingsInfo : ObjectInfo
{
    /// <summary>
    /// Display mode and projection type are plain strings rather than enums, so whatever text the
    /// filler supplies is passed through unchecked.
    /// </summary>
    [JsonPropertyName("displayMode")]
    public string? DisplayMode { get; set; }

    [JsonPropertyName("projectionType")]
    public string? ProjectionType { get; set; }

    [JsonPropertyName("rayTracingEnabled")]
    public bool? RayTracingEnabled { get; set; }

    [JsonPropertyName("rayTracingQuality")]
    public string? RayTracingQuality { get; set; }

    [JsonPropertyName("showAmbientShadows")]
    public bool? ShowAmbientShadows { get; set; }

    [JsonPropertyName("showGroundPlane")]
    public bool? ShowGroundPlane { get; set; }

    [JsonPropertyName("showGroundReflections")]
    public bool? ShowGroundReflections { get; set; }

    [JsonPropertyName("showGroundShadows")]
    public bool? ShowGroundShadows { get; set; }

    [JsonPropertyName("showObjectShadows")]
    public bool? ShowObjectShadows { get; set; }

    [JsonPropertyName("texturesEnabled")]
    public bool? TexturesEnabled { get; set; }

    [JsonPropertyName("displaySilhouettes")]
    public bool? DisplaySilhouettes { get; set; }

    [JsonPropertyName("edgeColor")]
    public string? EdgeColor { get; set; }

    /// <summary>
    /// A whole-number percentage; the type sets no 0 to 100 bound.
    /// </summary>
    [JsonPropertyName("hiddenLineDimmingPercent")]
    public int? HiddenLineDimmingPercent { get; set; }

    [JsonPropertyName("depthDimmingEnabled")]
    public bool? DepthDimmingEnabled { get; set; }
}
