/*
 * Serves as the abstract base for the drawing table descriptions (hole table, parts list), holding
 * the fields they share: title and its visibility, maximum rows, section count, automatic
 * wrapping, and row and column counts.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public abstract class TableInfo : ObjectInfo
{
    /// <summary>
    /// Protected and on an abstract class, so instances come only through subclasses such as
    /// HoleTableInfo and PartsListInfo.
    /// </summary>
    protected TableInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("title")]
    public string? Title { get; set; }

    [JsonPropertyName("showTitle")]
    public bool? ShowTitle { get; set; }

    /// <summary>
    /// MaximumRows, NumberOfSections and WrapAutomatically are read together to describe how the
    /// table splits into sections.
    /// </summary>
    [JsonPropertyName("maximumRows")]
    public int? MaximumRows { get; set; }

    [JsonPropertyName("numberOfSections")]
    public int? NumberOfSections { get; set; }

    [JsonPropertyName("wrapAutomatically")]
    public bool? WrapAutomatically { get; set; }

    [JsonPropertyName("rowCount")]
    public int? RowCount { get; set; }

    [JsonPropertyName("columnCount")]
    public int? ColumnCount { get; set; }
}
