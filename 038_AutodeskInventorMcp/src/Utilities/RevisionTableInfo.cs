using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a revision table on a drawing sheet.</summary>
public class RevisionTableInfo : TableInfo
{
    /// <summary>
    /// Passes type and name to the table base; name defaults to empty when not given. The row and
    /// column counts below are nullable, so they serialize as null when unset.
    /// </summary>
    public RevisionTableInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates if the revision table scope is sheet or drawing.</summary>
    [JsonPropertyName("isSheetScope")]
    public bool? IsSheetScope { get; set; }

    /// <summary>Number of rows in the revision table.</summary>
    [JsonPropertyName("revisionTableRowCount")]
    public int? RevisionTableRowCount { get; set; }

    /// <summary>Number of columns in the revision table.</summary>
    [JsonPropertyName("revisionTableColumnCount")]
    public int? RevisionTableColumnCount { get; set; }
}
