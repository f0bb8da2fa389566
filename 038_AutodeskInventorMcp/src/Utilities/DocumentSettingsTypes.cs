/*
 * Defines the JSON shapes returned for document settings: the result of a settings update, and a
 * snapshot of current settings split into BOM and parameter groups plus nested sketch, display and
 * drawing groups. Each property maps to a camelCase JSON name, so the wire names stay fixed even
 * if the C# property names change.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// The document whose settings were updated and the values that were applied.
    /// </summary>
    public class UpdateDocumentSettings
    {
        /// <summary>
        /// Identifies the document the update applied to; left null until the code that builds the
        /// result sets it.
        /// </summary>
        [JsonPropertyName("documentPath")]
        public string DocumentPath { get; set; }

        /// <summary>
        /// Type of the updated document, carried as a string rather than an enum.
        /// </summary>
        [JsonPropertyName("documentType")]
        public string DocumentType { get; set; }

        /// <summary>
        /// The settings that were applied, keyed by the name of the setting.
        /// </summary>
        [JsonPropertyName("updatedSettings")]
        public Dictionary<string, string> UpdatedSettings { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Starts as an empty list, so callers can append warnings without a null check and an
        /// update with no warnings serializes as an empty array.
        /// </summary>
        [JsonPropertyName("warnings")]
        public List<string> Warnings { get; set; } = new List<string>();
    }

    /// <summary>
    /// The current value of each supported document setting.
    /// </summary>
    public class DocumentSettingsInfo
    {
        /// <summary>
        /// Unit values are carried as strings, so each unit name is passed through without
        /// conversion.
        /// </summary>
        [JsonPropertyName("lengthUnits")]
        public string LengthUnits { get; set; }

        [JsonPropertyName("angleUnits")]
        public string AngleUnits { get; set; }

        [JsonPropertyName("massUnits")]
        public string MassUnits { get; set; }

        [JsonPropertyName("timeUnits")]
        public string TimeUnits { get; set; }

        [JsonPropertyName("activeLightingStyle")]
        public string ActiveLightingStyle { get; set; }

        [JsonPropertyName("activeMaterial")]
        public string ActiveMaterial { get; set; }

        [JsonPropertyName("activeAppearance")]
        public string ActiveAppearance { get; set; }

        /// <summary>
        /// Active style, material and appearance are reported as strings, so a value never set
        /// stays null rather than being defaulted.
        /// </summary>
        [JsonPropertyName("activeStandardStyle")]
        public string ActiveStandardStyle { get; set; }

        /// <summary>BOM settings.</summary>
        [JsonPropertyName("bomSettings")]
        public BomSettingsInfo BOMSettings { get; set; }

        /// <summary>Sketch settings.</summary>
        [JsonPropertyName("sketchSettings")]
        public SketchSettingsInfo SketchSettings { get; set; }

        /// <summary>Display settings.</summary>
        [JsonPropertyName("displaySettings")]
        public DisplaySettingsInfo DisplaySettings { get; set; }

        /// <summary>Drawing settings.</summary>
        [JsonPropertyName("drawingSettings")]
        public DrawingSettingsInfo DrawingSettings { get; set; }

        /// <summary>Parameter settings.</summary>
        [JsonPropertyName("parameterSettings")]
        public ParameterSettingsInfo ParameterSettings { get; set; }
    }

    /// <summary>The BOM settings of a document.</summary>
    public class BomSettingsInfo
    {
        /// <summary>
        /// All BOM values, including quantities, are strings, so quantities are not converted to
        /// numbers here.
        /// </summary>
        [JsonPropertyName("bomStructure")]
        public string BOMStructure { get; set; }

        [JsonPropertyName("bomQuantityType")]
        public string BOMQuantityType { get; set; }

        [JsonPropertyName("bomUnitQuantity")]
        public string BOMUnitQuantity { get; set; }

        [JsonPropertyName("bomBaseQuantity")]
        public string BOMBaseQuantity { get; set; }

        [JsonPropertyName("bomBaseUnits")]
        public string BOMBaseUnits { get; set; }
    }

    /// <summary>Parameter settings for a document. Every member is nullable.</summary>
    public class ParameterSettingsInfo
    {
        // Parameter counts.
        [JsonPropertyName("totalParameterCount")]
        public int? TotalParameterCount { get; set; } = null;

        /// <summary>
        /// Counts and flags use nullable types, so a value that was never read stays null and is
        /// distinguished from a real zero or false.
        /// </summary>
        [JsonPropertyName("externalParameterTableCount")]
        public int? ExternalParameterTableCount { get; set; } = null;

        /// <summary>
        /// Null rather than an empty list when not filled in, so "not read" and "no files" stay
        /// distinguishable.
        /// </summary>
        [JsonPropertyName("externalParameterTableFiles")]
        public List<string> ExternalParameterTableFiles { get; set; } = null;

        [JsonPropertyName("exportStandardTolerances")]
        public bool? ExportStandardTolerances { get; set; } = null;

        [JsonPropertyName("customParameterGroupsCount")]
        public int? CustomParameterGroupsCount { get; set; } = null;

        [JsonPropertyName("derivedParameterTablesCount")]
        public int? DerivedParameterTablesCount { get; set; } = null;

        [JsonPropertyName("finishParametersCount")]
        public int? FinishParametersCount { get; set; } = null;

        [JsonPropertyName("modelParametersCount")]
        public int? ModelParametersCount { get; set; } = null;

        [JsonPropertyName("referenceParametersCount")]
        public int? ReferenceParametersCount { get; set; } = null;

        [JsonPropertyName("userParametersCount")]
        public int? UserParametersCount { get; set; } = null;

        // Dimension & display formatting.
        [JsonPropertyName("angularDimensionPrecision")]
        public int? AngularDimensionPrecision { get; set; } = null;

        /// <summary>
        /// Precision counts are nullable integers; with the default System.Text.Json options an
        /// unset precision is written as JSON null.
        /// </summary>
        [JsonPropertyName("linearDimensionPrecision")]
        public int? LinearDimensionPrecision { get; set; } = null;

        /// <summary>
        /// Display type is a plain string, so the display type name is passed through unchanged.
        /// </summary>
        [JsonPropertyName("dimensionDisplayType")]
        public string DimensionDisplayType { get; set; } = null;

        [JsonPropertyName("displayParameterAsExpression")]
        public bool? DisplayParameterAsExpression { get; set; } = null;

        /// <summary>
        /// Like every member of this class, left null unless filled in, so a partial snapshot shows
        /// which settings were not read.
        /// </summary>
        [JsonPropertyName("useStandardTolerances")]
        public bool? UseStandardTolerances { get; set; } = null;
    }
}
