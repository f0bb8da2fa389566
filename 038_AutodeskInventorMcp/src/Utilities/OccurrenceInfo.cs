/*
 * Describes one assembly component occurrence for JSON: its path, transformation, state flags such
 * as grounded, suppressed, adaptive and visible, the active representations and model state,
 * details of the definition document and its file reference, BOM structure, sub-occurrence counts
 * and appearance. Most fields are nullable and stay null until filled. The two enum fields and a
 * DocumentInfo link that is never serialized always hold a value.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class OccurrenceInfo : ObjectInfo
{
    /// <summary>
    /// global:: makes sure the Inventor interop enum is used, not a name inside Autodesk.Inventor.
    /// </summary>
    public OccurrenceInfo(global::Inventor.ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("occurrencePath")]
    public string? OccurrencePath { get; set; }

    /// <summary>
    /// The array length is not fixed by the type; readers get whatever number of values the filler
    /// stored.
    /// </summary>
    [JsonPropertyName("transformation")]
    public double[]? Transformation { get; set; }

    [JsonPropertyName("isUpToDate")]
    public bool? IsUpToDate { get; set; }

    [JsonPropertyName("isPatternElement")]
    public bool? IsPatternElement { get; set; }

    [JsonPropertyName("isGrounded")]
    public bool? IsGrounded { get; set; }

    [JsonPropertyName("isFlexible")]
    public bool? IsFlexible { get; set; }

    [JsonPropertyName("isSuppressed")]
    public bool? IsSuppressed { get; set; }

    [JsonPropertyName("isAdaptive")]
    public bool? IsAdaptive { get; set; }
    
    [JsonPropertyName("isReference")]
    public bool? IsReference { get; set; }
    
    [JsonPropertyName("activeLODRep")]
    public string? ActiveLODRep { get; set; }
    
    [JsonPropertyName("isVisible")]
    public bool? IsVisible { get; set; }
    
    [JsonPropertyName("activeModelState")]
    public string? ActiveModelState { get; set; }
    
    [JsonPropertyName("activePositionalRepresentation")]
    public string? ActivePositionalRepresentation { get; set; }
    
    [JsonPropertyName("activePositionalState")]
    public string? ActivePositionalState { get; set; }
    
    [JsonPropertyName("activeDesignViewRepresentation")]
    public string? ActiveDesignViewRepresentation { get; set; }
    
    /// <summary>
    /// DefinitionDocumentType and ReferenceStatus below are not nullable, so they are always
    /// written and hold the enum's zero value when not assigned.
    /// </summary>
    [JsonPropertyName("definitionDocumentType")]
    public DocumentTypeEnum DefinitionDocumentType { get; set; }
    
    [JsonPropertyName("isAssociativelyImported")]
    public bool? IsAssociativelyImported { get; set; }
    
    /// <summary>
    /// The names IsiAssemblyMember and IsiPartMember keep the lowercase i in both the property and
    /// the JSON key.
    /// </summary>
    [JsonPropertyName("isiAssemblyMember")]
    public bool? IsiAssemblyMember { get; set; }
    
    [JsonPropertyName("isiPartMember")]
    public bool? IsiPartMember { get; set; }
    
    [JsonPropertyName("isSubstituteOccurrence")]
    public bool? IsSubstituteOccurrence { get; set; }
    
    [JsonPropertyName("isVirtualComponent")]
    public bool? IsVirtualComponent { get; set; }
    
    [JsonPropertyName("isWeldsComponent")]
    public bool? IsWeldsComponent { get; set; }
    
    [JsonPropertyName("referencedFilePath")]
    public string? ReferencedFilePath { get; set; }
    
    [JsonPropertyName("referenceStatus")]
    public ReferenceStatusEnum ReferenceStatus { get; set; }

    [JsonPropertyName("isEnabled")]
    public bool? IsEnabled { get; set; }

    [JsonPropertyName("isTransparent")]
    public bool? IsTransparent { get; set; }

    [JsonPropertyName("isSelected")]
    public bool? IsSelected { get; set; }

    [JsonPropertyName("isExcluded")]
    public bool? IsExcluded { get; set; }

    /// <summary>
    /// BOM structure is a string rather than an enum, so its text is passed through as given.
    /// </summary>
    [JsonPropertyName("bomStructure")]
    public string? BOMStructure { get; set; }

    [JsonPropertyName("isAssembly")]
    public bool? IsAssembly { get; set; }

    /// <summary>
    /// HasSubOccurrences and SubOccurrenceCount are set independently; nothing here derives one
    /// from the other.
    /// </summary>
    [JsonPropertyName("hasSubOccurrences")]
    public bool? HasSubOccurrences { get; set; }

    [JsonPropertyName("subOccurrenceCount")]
    public int? SubOccurrenceCount { get; set; }

    /// <summary>
    /// JsonIgnore keeps this link out of the JSON. The null! initializer only silences the nullable
    /// warning, so the property is really null until code assigns it, and reading it earlier gives
    /// null.
    /// </summary>
    [JsonIgnore]
    public DocumentInfo DocumentInfo { get; set; } = null!;

    [JsonPropertyName("appearance")]
    public string? Appearance { get; set; }
}
