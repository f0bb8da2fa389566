using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a sketched symbol definition on a sheet in the drawing.</summary>
public class SketchedSymbolDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; only the type and name from the base record are serialized.
    /// </summary>
    public SketchedSymbolDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
