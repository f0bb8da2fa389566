using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>One row (member) of a member table with its cell values by column name.</summary>
public class MemberTableRowInfo
{
    [JsonPropertyName("rowIndex")]
    public int RowIndex { get; set; }

    [JsonPropertyName("memberName")]
    public string MemberName { get; set; }

    [JsonPropertyName("isActive")]
    public bool IsActive { get; set; }

    [JsonPropertyName("isInEditScope")]
    public bool IsInEditScope { get; set; }

    [JsonPropertyName("columnValues")]
    public Dictionary<string, string?> ColumnValues { get; set; } = new();
}
