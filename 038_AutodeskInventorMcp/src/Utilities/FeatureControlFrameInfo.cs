using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a feature control frame on a drawing or model.</summary>
public class FeatureControlFrameInfo : ObjectInfo
{
    /// <summary>
    /// ProfileType and the row count are nullable and serialize as null when unset. Notes is a
    /// single string that holds the General, Stack1 and Pattern values together.
    /// </summary>
    public FeatureControlFrameInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Represents the additional profile that might be displayed for 2D designs</summary>
    [JsonPropertyName("profileType")]
    public FeatureControlFrameProfileTypeEnum? ProfileType { get; set; }

    /// <summary>Datum identifier</summary>
    [JsonPropertyName("datumIdentifier")]
    public string DatumIdentifier { get; set; }

    /// <summary>Note shown below the feature control frame. Returns/sets all values (General, Stack1, Pattern)</summary>
    [JsonPropertyName("notes")]
    public string Notes { get; set; }

    /// <summary>Note shown above the feature control frame.</summary>
    [JsonPropertyName("topNotes")]
    public string TopNotes { get; set; }

    /// <summary>Number of the rows of the feature control frame.</summary>
    [JsonPropertyName("featureControlFrameRowCount")]
    public int? FeatureControlFrameRowCount { get; set; }
}
