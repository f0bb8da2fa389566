using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>A client defined browser node definition.</summary>
public class ClientBrowserNodeDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Id is a nullable long, so an unset id serializes null rather than zero. IsReferenced and
    /// BuiltIn are separate nullable flags.
    /// </summary>
    public ClientBrowserNodeDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>A long value that is a unique value defined by the client. This value can be used to make it easier to find node definitions.</summary>
    [JsonPropertyName("id")]
    public long? Id { get; set; }

    /// <summary>The tooltip text defined for this node.</summary>
    [JsonPropertyName("toolTipText")]
    public string ToolTipText { get; set; }

    /// <summary>Indicates if this node definition is what has been placed in the drawing.</summary>
    [JsonPropertyName("isReferenced")]
    public bool? IsReferenced { get; set; }

    /// <summary>A boolean value indicating if this is one of the custom view nodes that comes with Inventor.</summary>
    [JsonPropertyName("builtIn")]
    public bool? BuiltIn { get; set; }
}
