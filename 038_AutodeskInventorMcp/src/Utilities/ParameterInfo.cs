/*
 * Describes one model parameter for JSON: its displayed value, units, expression, type, comment,
 * health, flags for driven, equation-driven, user-defined, in-use and key status, tolerance text,
 * precision, numeric model value, and links to the object driving it and to its dependents.
 */
using Inventor;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class ParameterInfo : ObjectInfo
{
    public ParameterInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Value is text for display, while ModelValue below is the numeric form; the two are stored
    /// separately and are not kept in step.
    /// </summary>
    [JsonPropertyName("value")]
    public string? Value { get; set; }

    [JsonPropertyName("units")]
    public string? Units { get; set; }

    [JsonPropertyName("expression")]
    public string? Expression { get; set; }

    /// <summary>
    /// ParameterType, HealthStatus and ModelValueType are not nullable, so they always appear and
    /// default to the enum's zero value.
    /// </summary>
    [JsonPropertyName("parameterType")]
    public ParameterTypeEnum ParameterType { get; set; }

    [JsonPropertyName("comment")]
    public string? Comment { get; set; }

    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum HealthStatus { get; set; }

    [JsonPropertyName("isDriven")]
    public bool? IsDriven { get; set; }

    [JsonPropertyName("isEquationDriven")]
    public bool? IsEquationDriven { get; set; }

    [JsonPropertyName("isUserDefined")]
    public bool? IsUserDefined { get; set; }

    [JsonPropertyName("inUse")]
    public bool? InUse { get; set; }

    [JsonPropertyName("isKey")]
    public bool? IsKey { get; set; }

    [JsonPropertyName("toleranceInfo")]
    public string? ToleranceInfo { get; set; }

    [JsonPropertyName("precision")]
    public int? Precision { get; set; }

    [JsonPropertyName("exposedAsProperty")]
    public bool? ExposedAsProperty { get; set; }

    [JsonPropertyName("modelValue")]
    public double? ModelValue { get; set; }

    [JsonPropertyName("modelValueType")]
    public ModelValueTypeEnum ModelValueType { get; set; }

    /// <summary>
    /// Typed as the ObjectInfo base, so it can hold any ObjectInfo subclass describing the driver,
    /// or null when there is none.
    /// </summary>
    [JsonPropertyName("drivenBy")]
    public ObjectInfo? DrivenBy { get; set; }

    /// <summary>
    /// Null and an empty list are different states: null means the list was not set, while empty
    /// means it was set with no entries.
    /// </summary>
    [JsonPropertyName("dependents")]
    public List<ObjectInfo>? Dependents { get; set; }

    [JsonPropertyName("derivedFrom")]
    public string? DerivedFrom { get; set; }
}
