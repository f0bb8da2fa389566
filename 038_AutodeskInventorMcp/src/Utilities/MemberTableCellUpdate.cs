using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>One cell to change in a member table: the row by index or member name, the column by name.</summary>
public class MemberTableCellUpdate
{
    [JsonPropertyName("rowIndex")]
    public int? RowIndex { get; set; }

    [JsonPropertyName("memberName")]
    public string? MemberName { get; set; }

    [JsonPropertyName("columnName")]
    public string ColumnName { get; set; }

    [JsonPropertyName("value")]
    public string Value { get; set; }
}
