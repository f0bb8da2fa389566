using System.Collections.Generic;
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a welding symbol to be used on drawing documents.</summary>
public class DrawingWeldingSymbolInfo : ObjectInfo
{
    /// <summary>
    /// Definitions is a list of nested records, one per welding symbol definition; it serializes as
    /// null unless a list is assigned, and as an empty array when assigned with no items.
    /// </summary>
    public DrawingWeldingSymbolInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>Position</summary>
    [JsonPropertyName("position")]
    public string Position { get; set; }

    /// <summary>Style name</summary>
    [JsonPropertyName("styleName")]
    public string StyleName { get; set; }

    /// <summary>Welding symbol definitions list</summary>
    [JsonPropertyName("definitions")]
    public List<WeldingSymbolDefinitionInfo> Definitions { get; set; }

    /// <summary>
    /// Nested so its name belongs to the welding symbol record. IdentificationLinePlacement and
    /// StaggerType are non-nullable enums and always serialize, with the enum default when unset;
    /// the flags stay null when unread.
    /// </summary>
    public class WeldingSymbolDefinitionInfo
    {
        /// <summary>Note</summary>
        [JsonPropertyName("tailNote")]
        public string TailNote { get; set; }

        /// <summary>Closed note tail</summary>
        [JsonPropertyName("closedNoteTail")]
        public bool? ClosedNoteTail { get; set; }

        /// <summary>All around symbol</summary>
        [JsonPropertyName("allAroundSymbol")]
        public bool? AllAroundSymbol { get; set; }

        /// <summary>Field welding symbol</summary>
        [JsonPropertyName("fieldWeldingSymbol")]
        public bool? FieldWeldingSymbol { get; set; }

        /// <summary>Placement of identification line</summary>
        [JsonPropertyName("identificationLinePlacement")]
        public IdentificationLinePlacementEnum IdentificationLinePlacement { get; set; }

        /// <summary>Stagger type</summary>
        [JsonPropertyName("staggerType")]
        public StaggerTypeEnum StaggerType { get; set; }

        /// <summary>Swap arrow and symbols</summary>
        [JsonPropertyName("swapArrowAndSymbols")]
        public bool? SwapArrowAndSymbols { get; set; }

        /// <summary>Use spacer</summary>
        [JsonPropertyName("useSpacer")]
        public bool? UseSpacer { get; set; }
    }
}
