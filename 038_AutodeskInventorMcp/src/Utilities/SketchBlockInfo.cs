using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a sketch block on a drawing sheet.</summary>
public class SketchBlockInfo : ObjectInfo
{
    /// <summary>
    /// ChildBlockCount is nullable and serializes null when unread, not zero.
    /// </summary>
    public SketchBlockInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates the number of child block occurring in a block.</summary>
    [JsonPropertyName("childBlockCount")]
    public int? ChildBlockCount { get; set; }
}
