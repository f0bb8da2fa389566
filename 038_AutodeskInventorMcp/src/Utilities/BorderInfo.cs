using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>A Object that represents a single border object.</summary>
public class BorderInfo : ObjectInfo
{
    /// <summary>
    /// Adds no fields; serializes only the base type and name.
    /// </summary>
    public BorderInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }
}
