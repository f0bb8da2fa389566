/*
 * Describes one drawing balloon for JSON output: its balloon type, placement direction and style
 * name, on top of the object type and name passed to ObjectInfo.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class BalloonInfo : ObjectInfo
{
    public BalloonInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("balloonType")]
    public BalloonTypeEnum? BalloonType { get; set; }

    /// <summary>
    /// PlacementDirection is not nullable, so it is always written; if it is never assigned, it
    /// holds the enum's zero value.
    /// </summary>
    [JsonPropertyName("placementDirection")]
    public BalloonDirectionEnum PlacementDirection { get; set; }

    [JsonPropertyName("styleName")]
    public string? StyleName { get; set; }
}
