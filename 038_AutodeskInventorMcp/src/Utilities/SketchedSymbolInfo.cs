using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a sketched symbol occurence on a sheet in the drawing.</summary>
public class SketchedSymbolInfo : ObjectInfo
{
    /// <summary>
    /// Static and LeaderVisible are nullable, so a symbol whose flags were not read serializes null
    /// rather than false.
    /// </summary>
    public SketchedSymbolInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Is the symbol static or controlled by a parameter.</summary>
    [JsonPropertyName("static")]
    public bool? Static { get; set; }

    /// <summary>Indicates whether the note leader is visible.</summary>
    [JsonPropertyName("leaderVisible")]
    public bool? LeaderVisible { get; set; }
}
