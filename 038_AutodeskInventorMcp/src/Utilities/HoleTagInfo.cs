using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a hole tag object on a sheet.</summary>
public class HoleTagInfo : ObjectInfo
{
    /// <summary>
    /// Text and FormattedText are separate strings, so both are sent when both are read. Visibility
    /// and leader flags are nullable and serialize null when not read.
    /// </summary>
    public HoleTagInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Text of the hole tag</summary>
    [JsonPropertyName("text")]
    public string Text { get; set; }

    /// <summary>Formatted text</summary>
    [JsonPropertyName("formattedText")]
    public string FormattedText { get; set; }

    /// <summary>Visible</summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>Show leader</summary>
    [JsonPropertyName("showLeader")]
    public bool? ShowLeader { get; set; }
}
