using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents dimension data on a drawing.</summary>
public class DimensionConstraintInfo : ObjectInfo
{
    /// <summary>
    /// ParameterName holds three states: null when no parameter controls the dimension, empty when
    /// the parameter was deleted, and a name otherwise.
    /// </summary>
    public DimensionConstraintInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Indicates whether or not a dimension is driven.</summary>
    [JsonPropertyName("driven")]
    public bool? Driven { get; set; }

    /// <summary>Indicates the name of the parameter that is defining the parameter used to control this dimension.If the parameter has been deleted, an empty string value is returned. If the dimension is not controlled by a parameter, a NULL value is returned.</summary>
    [JsonPropertyName("parameterName")]
    public string ParameterName { get; set; }
}
