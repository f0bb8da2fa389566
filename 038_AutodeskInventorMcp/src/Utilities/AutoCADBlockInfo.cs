using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a residing AutoCADBlock occurence on a sckesholder in the drawing.</summary>
public class AutoCADBlockInfo : ObjectInfo
{
    /// <summary>
    /// Static is nullable and Layer is a plain string, so both serialize null when never assigned.
    /// </summary>
    public AutoCADBlockInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Is the Autocad Block static or controlled by a parameter.</summary>
    [JsonPropertyName("static")]
    public bool? Static { get; set; }

    /// <summary>The Autocad block layer</summary>
    [JsonPropertyName("layer")]
    public string Layer { get; set; }
}
