/*
 * Describes one model vertex for JSON: its x, y and z coordinates, its tolerance, and how many
 * edges and faces meet at it.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class VertexInfo : ObjectInfo
{
    /// <summary>
    /// global:: points to the top-level Inventor enum, since this file has no using for that
    /// namespace.
    /// </summary>
    public VertexInfo(global::Inventor.ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Each coordinate is nullable on its own, so a partly filled point can be serialized with some
    /// axes null.
    /// </summary>
    [JsonPropertyName("x")]
    public double? X { get; set; }

    [JsonPropertyName("y")]
    public double? Y { get; set; }

    [JsonPropertyName("z")]
    public double? Z { get; set; }

    [JsonPropertyName("tolerance")]
    public double? Tolerance { get; set; }

    [JsonPropertyName("edgeCount")]
    public int? EdgeCount { get; set; }

    [JsonPropertyName("faceCount")]
    public int? FaceCount { get; set; }
}
