/*
 * Describes one drawing center mark for JSON: its type, style name, visibility and a count of
 * centerlines, all nullable so unread values stay null.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class CentermarkInfo : ObjectInfo
{
    public CentermarkInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("centermarkType")]
    public CentermarkTypeEnum? CentermarkType { get; set; }

    [JsonPropertyName("styleName")]
    public string? StyleName { get; set; }

    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>
    /// A plain integer count; nothing in this class links it to any CenterlineInfo objects.
    /// </summary>
    [JsonPropertyName("centerlineCount")]
    public int? CenterlineCount { get; set; }
}
