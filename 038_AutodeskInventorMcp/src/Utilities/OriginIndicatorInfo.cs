using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents an origin indicator on a drawing sheet.</summary>
public class OriginIndicatorInfo : ObjectInfo
{
    /// <summary>
    /// RelativeX and RelativeY are in centimetres and measured from the top left corner of the
    /// border; convert before sending if another unit is needed. Both are nullable.
    /// </summary>
    public OriginIndicatorInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Attachment state</summary>
    [JsonPropertyName("attached")]
    public bool? Attached { get; set; }

    /// <summary>State of inUse</summary>
    [JsonPropertyName("inUse")]
    public bool? InUse { get; set; }

    /// <summary>State of visibility</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>The relative X position from the top left corner of the border to the origin of the origin indicator.Value is always in cm.</summary>
    [JsonPropertyName("relativeX")]
    public double? RelativeX { get; set; }

    /// <summary>The relative Y position from the top left corner of the border to the origin of the origin indicator.Value is always in cm.</summary>
    [JsonPropertyName("relativeY")]
    public double? RelativeY { get; set; }
}
