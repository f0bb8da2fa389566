/*
 * Describes one surface body for JSON: whether it is solid, whether it is visible and its
 * appearance name.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class SurfaceBodyInfo : ObjectInfo
{
    /// <summary>
    /// global:: selects the top-level Inventor namespace, since this file has no using for it and
    /// Inventor would bind to Autodesk.Inventor here.
    /// </summary>
    public SurfaceBodyInfo(global::Inventor.ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("isSolid")]
    public bool? IsSolid { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    [JsonPropertyName("appearance")]
    public string? Appearance { get; set; }
}
