using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a residing TitleBlockDefinition occurence on a titleblock in a drawing.</summary>
public class TitleBlockDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; only the type and name from the base record are serialized.
    /// </summary>
    public TitleBlockDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
