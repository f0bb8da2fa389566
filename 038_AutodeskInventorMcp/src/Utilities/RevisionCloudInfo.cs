using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a revision cloud object.</summary>
public class RevisionCloudInfo : ObjectInfo
{
    /// <summary>
    /// Sketch and Position are plain strings, not live objects, so the JSON carries text only.
    /// Nullable flags and radii serialize as null when never read.
    /// </summary>
    public RevisionCloudInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates the profile of the revision cloud.</summary>
    [JsonPropertyName("sketch")]
    public string Sketch { get; set; }

    /// <summary>Position</summary>
    [JsonPropertyName("position")]
    public string Position { get; set; }

    /// <summary>Inverted</summary>
    [JsonPropertyName("inverted")]
    public bool? Inverted { get; set; }

    /// <summary>Minimum Arc Radius</summary>
    [JsonPropertyName("minimumArcRadius")]
    public double? MinimumArcRadius { get; set; }

    /// <summary>Maximum Arc Radius</summary>
    [JsonPropertyName("maximumArcRadius")]
    public double? MaximumArcRadius { get; set; }
}
