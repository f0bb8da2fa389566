using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a residing Border on a BorderDefinition in the drawing.</summary>
public class BorderDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; serializes only the base type and name.
    /// </summary>
    public BorderDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
