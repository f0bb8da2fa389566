// Stand-in for the CAD host's API: what the MCP tools read and set of an occurrence: its flags (suppressed, visible,
// enabled, transparent, BOM structure), its own property sets (off until turned on); no representations, patterns
// or reference files of its own.
namespace Inventor
{
    public partial class ComponentOccurrenceObject
    {
        private PropertySetsObject m_propertySets;

        public void Suppress(bool SkipDocumentSave = false) => Suppressed = true;
        public void Unsuppress() => Suppressed = false;
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Transparent { get; set; }
        public bool Excluded => false;
        public BOMStructureEnum BOMStructure { get; set; } = BOMStructureEnum.kDefaultBOMStructure;
        public Asset Appearance { get; set; }

        public bool OccurrencePropertySetsEnabled
        {
            get => m_propertySets != null;
            set => m_propertySets = value ? m_propertySets ?? PropertySetsObject.ForOccurrence() : null;
        }

        public PropertySets OccurrencePropertySets => m_propertySets;

        public string ActiveLevelOfDetailRepresentation => "";
        public string ActivePositionalRepresentation => "";
        public string ActivePositionalState => "";
        public string ActiveDesignViewRepresentation => "";
        public bool IsPatternElement => false;
        public bool Reference => false;
        public bool IsiPartMember => false;
        public FileDescriptor ReferencedFileDescriptor => null;
    }
}
