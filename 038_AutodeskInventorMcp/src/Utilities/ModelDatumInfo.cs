/*
 * Holds a model datum's health status and datum target count for JSON output. Both stay null when
 * they are not filled.
 */
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>ModelDatum (Symbol) also known as GDT Datum Symbol.</summary>
public class ModelDatumInfo : ObjectInfo
{
    public ModelDatumInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    /// <summary>
    /// Null means the count was not set, which is different from a count of zero.
    /// </summary>
    [JsonPropertyName("modelDatumTargetCount")]
    public int? ModelDatumTargetCount { get; set; }
}
