/*
 * Describes a member table as JSON. Unlike the snake_case rule results, it uses camelCase keys.
 * Each row is a MemberTableRowInfo.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The member table of an iPart/iAssembly factory or of a document's model states.</summary>
public class MemberTable
{
    [JsonPropertyName("documentPath")]
    public string DocumentPath { get; set; }

    [JsonPropertyName("tableType")]
    public string TableType { get; set; }

    [JsonPropertyName("isFactory")]
    public bool IsFactory { get; set; }

    [JsonPropertyName("isMember")]
    public bool IsMember { get; set; }

    [JsonPropertyName("memberEditScope")]
    public string? MemberEditScope { get; set; }

    /// <summary>
    /// RowCount is a separate field; nothing keeps it equal to Rows.Count.
    /// </summary>
    [JsonPropertyName("rowCount")]
    public int RowCount { get; set; }

    /// <summary>
    /// ColumnNames and Rows start as empty lists, so they serialize as [] when nothing is added.
    /// </summary>
    [JsonPropertyName("columnNames")]
    public List<string> ColumnNames { get; set; } = [];

    [JsonPropertyName("rows")]
    public List<MemberTableRowInfo> Rows { get; set; } = [];

    [JsonPropertyName("summary")]
    public string Summary { get; set; }
}
