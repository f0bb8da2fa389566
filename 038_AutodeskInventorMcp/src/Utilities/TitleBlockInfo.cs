using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a residing TitleBlock occurence in the drawing.</summary>
public class TitleBlockInfo : ObjectInfo
{
    /// <summary>
    /// Location is a nullable enum and serializes as null when it was not read.
    /// </summary>
    public TitleBlockInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Location of the title block</summary>
    [JsonPropertyName("location")]
    public TitleBlockLocationEnum? Location { get; set; }
}
