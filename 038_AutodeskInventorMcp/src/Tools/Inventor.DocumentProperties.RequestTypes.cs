using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// Metadata about available property set during document property queries
    /// </summary>
    public class PropertySetItem
    {
        /// <summary>
        /// The display name for the property set, e.g. 'inventor summary information'
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// The internal name of the property set, e.g. '{F29F85E0-4FF9-1068-AB91-08002B2704B3}'
        /// </summary>
        public string? InternalName { get; set; }

        /// <summary>
        /// The display name of the property set.
        /// </summary>
        public string? DisplayName { get; set; }
    }

    /// <summary>
    /// Represents a property (name and value) in a property request
    /// </summary>
    public class PropertyItem
    {
        /// <summary>
        /// The ID of the property from the document.
        /// </summary>
        [JsonPropertyName("property_id")]
        public int? ID { get; set; }

        /// <summary>
        /// The name of the property from the document.
        /// </summary>
        [JsonPropertyName("property_name")]
        public string? Name { get; set; }

        /// <summary>
        /// The display name of the property.
        /// </summary>
        [JsonPropertyName("display_name")]
        public string? DisplayName { get; set; }

        /// <summary>
        /// The 'value' of the property from the document.
        /// </summary>
        [JsonPropertyName("property_value")]
        public string? Value { get; set; }

        /// <summary>
        /// The 'Expression' of the property from the document.
        /// </summary>
        [JsonPropertyName("Expression")]
        public string? Expression { get; set; }

        /// <summary>
        /// The internal name of the property set of the document. Not required when `PropertyType` is `CustomDocumentProperty` or `InstanceProperty`.
        /// </summary>
        [JsonPropertyName("property_set_internal_name")]
        public string? SetInternalName { get; set; }

        /// <summary>
        /// The display name of the property set of the document. Not required when `PropertyType` is `CustomDocumentProperty` or `InstanceProperty`.
        /// </summary>
        [JsonPropertyName("property_set_display_name")]
        public string? SetDisplayName { get; set; }
    }

    /// <summary>
    /// The property information with target document to find properties.
    /// </summary>
    public class PropertyRequest
    {
        /// <summary>
        /// The type of property to operate on.
        /// CustomDocumentProperty: Custom properties stored in the document itself. These properties apply to the document as a whole and are the same for all instances of that document.
        /// InstanceProperty: Instance properties stored on a specific component occurrence within an assembly. These are distinct from Custom Properties. These properties are instance-specific and can have different values for each occurrence of the same component in an assembly, which are different from Custom Properties stored with the document.
        /// StandardDocumentProperty: Standard document properties (e.g., author, title, material, mass) from any property set. These properties are identified by their property set internal name and property ID, not by DisplayName. This type is only supported for update operations, not delete operations.
        /// </summary>
        [Description("The type of property to operate on. CustomDocumentProperty: Custom properties stored in the document itself. These properties apply to the document as a whole and are the same for all instances of that document. InstanceProperty: Instance properties stored on a specific component occurrence within an assembly. These are distinct from Custom Properties. These properties are instance-specific and can have different values for each occurrence of the same component in an assembly, which are different from Custom Properties stored with the document. StandardDocumentProperty: Standard document properties (e.g., author, title, material, mass) from any property set. These properties are identified by their property set internal name and property ID, not by DisplayName. This type is only supported for update operations, not delete operations.")]
        public PropertyRequestType PropertyType { get; set; }

        /// <summary>
        /// List of properties to operate on.
        /// For CustomDocumentProperty and InstanceProperty: DisplayName is required. For update operations, Value is optional. Properties are identified by DisplayName and will be updated if they exist, or created if they don't exist (for update operations).
        /// For StandardDocumentProperty: SetInternalName is required to identify which property set to use. Properties are identified by ID or DisplayName (at least one must be provided). Value is optional. This type is only supported for update operations, not delete operations.
        /// </summary>
        [Description("List of PropertyItem objects. For CustomDocumentProperty and InstanceProperty: DisplayName is required. For update operations, Value is optional. Properties are identified by DisplayName and will be updated if they exist, or created if they don't exist (for update operations). For StandardDocumentProperty: SetInternalName is required to identify which property set to use. Properties are identified by ID or DisplayName (at least one must be provided). Value is optional. This type is only supported for update operations, not delete operations.")]
        public List<PropertyItem> Properties { get; set; }

        /// <summary>
        /// Indicates the target Inventor document containing the properties. If omitted, uses the active document.
        /// For instance properties (PropertyType = InstanceProperty): filePathOrName must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file. 
        /// Example: If updating instance properties for 'Part1.ipt' used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\Projects\MainAssembly.iam' } (NOT 'C:\Projects\Part1.ipt').
        /// For instance properties, modelStateOrMemberName must refer to the Model State of the TOP-LEVEL ASSEMBLY, not the component's document.
        /// Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use modelStateOrMemberName='Configuration1' (from the assembly, not from the part).
        /// Optionally provide Model State name to operate on. For instance properties (PropertyType = InstanceProperty): This MUST be the Model State of the TOP-LEVEL ASSEMBLY document where the component is found, NOT the Model State of the component's own document. Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use ModelStateName='Configuration1' (from the assembly, not from the part). For custom document properties (PropertyType = CustomDocumentProperty): This is the Model State of the document containing the properties. Example: If updating properties in 'Part1.ipt' with Model State 'Default', use ModelStateName='Default'. For standard document properties (PropertyType = StandardDocumentProperty): This is the Model State of the document containing the properties. Example: If updating properties in 'Part1.ipt' with Model State 'Default', use ModelStateName='Default'. If provided, operates on properties for the specified Model State. If empty or not provided, uses the currently active Model State. Model States allow different property values in the same document.
        /// </summary>
        [Description("Indicates the target Inventor document containing the properties. If omitted, uses the active document.For instance properties (PropertyType = InstanceProperty): filePathOrName must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file. Example: If updating instance properties for 'Part1.ipt' used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (NOT 'C:\\Projects\\Part1.ipt'). For instance properties, modelStateOrMemberName must refer to the Model State of the TOP-LEVEL ASSEMBLY, not the component's document. Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use modelStateOrMemberName='Configuration1' (from the assembly, not from the part).Optionally provide Model State name to operate on. For instance properties (PropertyType = InstanceProperty): This MUST be the Model State of the TOP-LEVEL ASSEMBLY document where the component is found, NOT the Model State of the component's own document. Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use ModelStateName='Configuration1' (from the assembly, not from the part). For custom document properties (PropertyType = CustomDocumentProperty): This is the Model State of the document containing the properties. Example: If updating properties in 'Part1.ipt' with Model State 'Default', use ModelStateName='Default'. For standard document properties (PropertyType = StandardDocumentProperty): This is the Model State of the document containing the properties. Example: If updating properties in 'Part1.ipt' with Model State 'Default', use ModelStateName='Default'. If provided, operates on properties for the specified Model State. If empty or not provided, uses the currently active Model State. Model States allow different property values in the same document.")]
        public Autodesk.Inventor.McpFramework.Utilities.DocumentScope Document { get; set; }

        /// <summary>
        /// Required when PropertyType = InstanceProperty: The path of the component occurrence to operate on. This identifies which specific occurrence in the assembly to work with, since instance properties are occurrence-specific.
        /// This should come from OccurrencePath, as defined in OccurrenceInfo.
        /// Ignored when PropertyType = CustomDocumentProperty or StandardDocumentProperty (these are not occurrence-specific).
        /// </summary>
        [Description("Required when PropertyType = InstanceProperty: The path of the component occurrence to operate on. This identifies which specific occurrence in the assembly to work with, since instance properties are occurrence-specific. This should come from OccurrencePath, as defined in OccurrenceInfo. Ignored when PropertyType = CustomDocumentProperty or StandardDocumentProperty (these are not occurrence-specific).")]
        public string OccurrencePath { get; set; } = "";
    }

    /// <summary>
    /// Result for a single document in batch property queries
    /// </summary>
    public class DocumentPropertyResult
    {
        /// <summary>
        /// The full path to the document that was queried.
        /// </summary>
        [Description("The full path to the document that was queried.")]
        [JsonPropertyName("filePath")]
        public string FilePath { get; set; }

        /// <summary>
        /// Whether the query was successful for this document.
        /// </summary>
        [Description("Whether the query was successful for this document.")]
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        /// <summary>
        /// Error message if the query failed, otherwise empty.
        /// </summary>
        [Description("Error message if the query failed, otherwise empty.")]
        [JsonPropertyName("error")]
        public string Error { get; set; }

        /// <summary>
        /// List of properties retrieved from the document.
        /// </summary>
        [Description("List of properties retrieved from the document.")]
        [JsonPropertyName("properties")]
        public List<PropertyItem> Properties { get; set; } = new List<PropertyItem>();
    }

    /// <summary>
    /// Complete result for batch property query operations
    /// </summary>
    public class BatchPropertyQueryResult
    {
        /// <summary>
        /// Total number of documents queried.
        /// </summary>
        [Description("Total number of documents queried.")]
        [JsonPropertyName("totalDocuments")]
        public int TotalDocuments { get; set; }

        /// <summary>
        /// Number of documents successfully queried.
        /// </summary>
        [Description("Number of documents successfully queried.")]
        [JsonPropertyName("successCount")]
        public int SuccessCount { get; set; }

        /// <summary>
        /// Number of documents that failed to query.
        /// </summary>
        [Description("Number of documents that failed to query.")]
        [JsonPropertyName("failureCount")]
        public int FailureCount { get; set; }

        /// <summary>
        /// Results for each document queried.
        /// </summary>
        [Description("Results for each document queried.")]
        [JsonPropertyName("results")]
        public List<DocumentPropertyResult> Results { get; set; } = new List<DocumentPropertyResult>();
    }
}
