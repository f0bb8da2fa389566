using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a definition of a sketch block.</summary>
public class SketchBlockDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; serializes only the base type and name.
    /// </summary>
    public SketchBlockDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
