/*
 * Describes one model face for JSON: its internal name, surface type, where its appearance comes
 * from, the appearance name, and counts of edges, vertices and edge loops. All are nullable, so
 * only the values that were read appear filled.
 */
using System.Text.Json.Serialization;

using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

public class FaceInfo : ObjectInfo
{
    /// <summary>
    /// The global:: prefix keeps Inventor from binding to Autodesk.Inventor inside this namespace.
    /// </summary>
    public FaceInfo(global::Inventor.ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("internalName")]
    public string? InternalName { get; set; }

    [JsonPropertyName("surfaceType")]
    public SurfaceTypeEnum? SurfaceType { get; set; }

    [JsonPropertyName("appearanceSourceType")]
    public AppearanceSourceTypeEnum? AppearanceSourceType { get; set; }

    /// <summary>
    /// The appearance is held as a string name, while AppearanceSourceType records where that
    /// appearance comes from.
    /// </summary>
    [JsonPropertyName("appearance")]
    public string? Appearance { get; set; }

    [JsonPropertyName("edgeCount")]
    public int? EdgeCount { get; set; }

    [JsonPropertyName("vertexCount")]
    public int? VertexCount { get; set; }

    /// <summary>
    /// Edge loops are counted separately from edges, so a face can report a single loop with many
    /// edges.
    /// </summary>
    [JsonPropertyName("edgeLoopCount")]
    public int? EdgeLoopCount { get; set; }

}
