using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Model annotation (e.g. GDT annotation), also known as Caption.</summary>
public class ModelAnnotationInfo : ObjectInfo
{
    /// <summary>
    /// InternalName is a separate string from the base name. All flags are nullable and serialize
    /// null when unread.
    /// </summary>
    public ModelAnnotationInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Gets the internal name.</summary>
    [JsonPropertyName("internalName")]
    public string InternalName { get; set; }

    /// <summary>
    /// Health status as a nullable enum; null when unread.
    /// </summary>
    [JsonPropertyName("healthStatus")]
    public HealthStatusEnum? HealthStatus { get; set; }

    /// <summary>
    /// Visibility flag; null when unread.
    /// </summary>
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>True if the model annotation is owned by an annotation.</summary>
    [JsonPropertyName("isOwnedByToleranceFeature")]
    public bool? IsOwnedByToleranceFeature { get; set; }

    /// <summary>If this annotation belongs to a composite annotation return true, otherwise false.</summary>
    [JsonPropertyName("isMemberOfCompositeAnnotation")]
    public bool? IsMemberOfCompositeAnnotation { get; set; }
}
