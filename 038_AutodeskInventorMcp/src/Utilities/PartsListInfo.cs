/*
 * Describes one drawing parts list for JSON by extending TableInfo with its level, numbering
 * scheme, zero-quantity row hiding, table direction and its own row and column counts.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class PartsListInfo : TableInfo
{
    public PartsListInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("level")]
    public PartsListLevelEnum? Level { get; set; }

    [JsonPropertyName("numberingScheme")]
    public NumberingSchemeEnum? NumberingScheme { get; set; }

    [JsonPropertyName("hideZeroQuantityRows")]
    public bool? HideZeroQuantityRows { get; set; }

    /// <summary>
    /// TableDirection is not nullable, unlike the other enums here, so it is always written.
    /// </summary>
    [JsonPropertyName("tableDirection")]
    public TableDirectionEnum TableDirection { get; set; }

    /// <summary>
    /// Written under its own key next to the inherited rowCount and columnCount.
    /// </summary>
    [JsonPropertyName("partsListRowCount")]
    public int? PartsListRowCount { get; set; }
    
    [JsonPropertyName("partsListColumnCount")]
    public int? PartsListColumnCount { get; set; }
}
