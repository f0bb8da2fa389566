/*
 * Describes one drawing hole table for JSON by extending TableInfo, so title, row limits, sections
 * and wrapping come from the base. On top of that it adds the table type, sorting and grouping
 * flags, a set of include flags that pick which hole and cut kinds the table lists, and its own
 * row and column counts.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class HoleTableInfo : TableInfo
{
    public HoleTableInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Nullable, so the table type can be left out without forcing an enum default.
    /// </summary>
    [JsonPropertyName("holeTableType")]
    public HoleTableTypeEnum? HoleTableType { get; set; }
    
    [JsonPropertyName("arrangeByPosition")]
    public bool? ArrangeByPosition { get; set; }

    [JsonPropertyName("groupHoleTypes")]
    public bool? GroupHoleTypes { get; set; }
    
    [JsonPropertyName("sequentialNumbering")]
    public bool? SequentialNumbering { get; set; }
    
    /// <summary>
    /// Each include flag is a separate nullable bool; the class does not require them to agree, so
    /// any mix can be reported.
    /// </summary>
    [JsonPropertyName("includeHoleFeatures")]
    public bool? IncludeHoleFeatures { get; set; }
    
    [JsonPropertyName("includeDrilledHoleFeatures")]
    public bool? IncludeDrilledHoleFeatures { get; set; }
    
    [JsonPropertyName("includeThreadedHoleFeatures")]
    public bool? IncludeThreadedHoleFeatures { get; set; }
    
    [JsonPropertyName("includeCounterBoreHoleFeatures")]
    public bool? IncludeCounterBoreHoleFeatures { get; set; }
    
    [JsonPropertyName("includeCounterSinkHoleFeatures")]
    public bool? IncludeCounterSinkHoleFeatures { get; set; }
    
    [JsonPropertyName("includeCircularCuts")]
    public bool? IncludeCircularCuts { get; set; }
    
    [JsonPropertyName("includeCentermarks")]
    public bool? IncludeCentermarks { get; set; }

    /// <summary>
    /// Written under its own key next to the inherited rowCount and columnCount; this class does
    /// not keep the two pairs in sync.
    /// </summary>
    [JsonPropertyName("holeTableRowCount")]
    public int? HoleTableRowCount { get; set; }
    
    [JsonPropertyName("holeTableColumnCount")]
    public int? HoleTableColumnCount { get; set; }
}
