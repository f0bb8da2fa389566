using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a custom table on a drawing sheet.</summary>
public class CustomTableInfo : TableInfo
{
    /// <summary>
    /// Passes type and name to the table base. TableSource is not nullable, so it always
    /// serializes, with the enum's default value when never set.
    /// </summary>
    public CustomTableInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Table source type (native or converted from BOM structured view)</summary>
    [JsonPropertyName("tableSource")]
    public TableSourceTypeEnum TableSource { get; set; }
}
