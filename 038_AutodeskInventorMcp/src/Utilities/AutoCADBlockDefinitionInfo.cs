using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a residing AutoCADBlock occurence on a Autocad Block in the drawing.</summary>
public class AutoCADBlockDefinitionInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; only the type and name from the base record are serialized.
    /// </summary>
    public AutoCADBlockDefinitionInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
